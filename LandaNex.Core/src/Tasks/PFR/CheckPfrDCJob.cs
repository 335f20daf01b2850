/*
 * Defines the persisted job that checks a PFR report document circulation. It labels itself from
 * the DC's forms and decides whether it is still worth running. It puts CheckPfrDCTask and
 * AssignPfrDCTask ahead of the task lists inherited from PersistedDCJob.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class CheckPfrDCJob : PersistedDCJob
    {
        /// <summary>
        /// The document id is always Guid.Empty; only the DC and the optional job manager vary.
        /// </summary>
        public CheckPfrDCJob(
            [NotNull] IPFRReportDC dc,
            IJobManager jobManager = null
        )
            : base(JobType.jtStandard, dc, System.Guid.Empty, jobManager)
        {
        }

// ReSharper disable IdentifierTypo
        [OnlyForNHibernate]
        private CheckPfrDCJob()
            : base(JobType.jtStandard)
// ReSharper restore IdentifierTypo
        {
        }

        public override string Text()
        {
            // When DC is null, the parentheses in the label are left empty.
            return "Проверка сведений ПФР (" + (DC != null ? ((IPFRReportDC) DC).GetFormsShortName() : "") + ")";
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            var dc = dcManager.FindDC(DCId);
            var canCheckDetector = KEContainer.Instance.Get<IPfrCanCheckDetector>();
            // A missing DC or a missing account skips the detector and counts as checkable, but
            // the return line below still requires a non-null DC with CanCheck set.
            var canCheckAccount = dc?.Account is null || canCheckDetector.CanCheck(dc.Account);
            return base.IsActual(dcManager, jobQueueEditor) && canCheckAccount && dc != null && dc.CanCheck;
        }

        public override bool IsMainTask(ITask task)
        {
            return task is CheckPfrDCTask;
        }

        protected override IEnumerable<System.Type> GetTaskTypesInternal()
        {
            // CheckPfrDCTask runs before the inherited task types.
            return new[] {typeof(CheckPfrDCTask)}.Concat(base.GetTaskTypesInternal());
        }

        protected override IEnumerable<System.Type> GetUpdateAccountTasksTypes()
        {
            return new[] {typeof(AssignPfrDCTask)}.Concat(base.GetUpdateAccountTasksTypes());
        }
    }
}
