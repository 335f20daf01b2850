/*
 * Persisted job that checks a statistics report circulation. It runs an access-rights check task,
 * then CheckStatDCTask, then the base job's tasks. It names itself from the circulation and stops
 * repeating after an access-rights exception. It stays actual only while its circulation still
 * exists and can be checked.
 */
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public class CheckStatReportJob : PersistedDCJob
    {
        [OnlyForNHibernate]
        public CheckStatReportJob()
            : base(JobType.jtStandard)
        {
        }

        /// <summary>
        /// The circulation's report supplies the id passed to the base job.
        /// </summary>
        public CheckStatReportJob(IStatReportDC dc)
            : base(JobType.jtStandard, dc, dc.GetReport().Id)
        {
        }

        public override string Text()
        {
            return jobTextHelper.GenerateJobName(DC, "Проверка отчета ({0})", "Проверка отчета Росстат");
        }

        public override bool IsMainTask(ITask task)
        {
            return task is CheckStatDCTask;
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            return new NoRepeatForExceptionContinuationCapability<IAccessRightsException>();
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            IDC dc = dcManager.FindDC(DCId);
            // Base actuality is checked first. A deleted circulation (FindDC returns null) or one
            // whose CanCheck is false makes the job no longer actual.
            return base.IsActual(dcManager, jobQueueEditor) && dc != null && dc.CanCheck;
        }

        protected override System.Collections.Generic.IEnumerable<System.Type> GetUpdateAccountTasksTypes()
        {
            return new System.Type[0];
        }

        protected override System.Collections.Generic.IEnumerable<System.Type> GetTaskTypesInternal()
        {
            // Order matters: access rights are verified before the check task runs, and the base
            // tasks come last.
            return new[] {typeof(VerifyCheckAccessRightsTask<IStatReportDC>), typeof(CheckStatDCTask),}
                .Concat(base.GetTaskTypesInternal());
        }

        private readonly StatReportDCJobTextHelper jobTextHelper = new StatReportDCJobTextHelper();
    }
}
