/*
 * Defines a persisted docflow job that checks an FSS report through the external API, keyed by the
 * report's Id. Its tasks run in a fixed order: the API check task, then the status calculation
 * task, then whatever the base job adds. The continuation capability is typed on
 * FssReportNotSupportedVersion, the exception the check task throws for a form version outside the
 * API v2 set.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss.Parser;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
    using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    public class CheckFssReportDCApiJob : PersistedDCJob
    {
        /// <summary>
        /// Parameterless constructor marked for the ORM; it sets only the job type, and the docflow
        /// and report Id come from persisted state.
        /// </summary>
        [OnlyForNHibernate]
        public CheckFssReportDCApiJob()
            : base(JobType.jtStandard)
        {
        }

        /// <summary>
        /// Binds the job to the docflow and its report's Id, so dc and its report must be non-null;
        /// a null dc fails inside the base call.
        /// </summary>
        public CheckFssReportDCApiJob(IFssDC dc)
            : base(JobType.jtStandard, dc, dc.GetReport().Id)
        {
        }

        public override string Text()
        {
            return "Проверка отчета ФСС";
        }

        /// <summary>
        /// The status calculation task counts as the main task, not the check task that runs before
        /// it.
        /// </summary>
        public override bool IsMainTask(ITask task)
        {
            return task is CalculateCheckStatusTask;
        }

        /// <summary>
        /// Returns false whatever the manager or queue state is.
        /// </summary>
        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            return false;
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            return new NoRepeatForExceptionContinuationCapability<FssReportNotSupportedVersion>(
                );
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Order matters: the check runs before the status is calculated from it, and base
            // tasks are appended after both.
            return new[]
                {
                    typeof(CheckFssReportDCApiTask),
                    typeof(CalculateCheckStatusTask)
                }.Concat(base.GetTaskTypesInternal());
        }
    }
}
