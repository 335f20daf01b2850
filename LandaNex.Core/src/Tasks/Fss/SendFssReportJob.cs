/*
 * Defines a persisted job that sends an FSS report, keyed by the report's Id and categorised as
 * docflow sending. Its tasks run as the pre-send docflow tasks, then SendFssReportTask, then the
 * base job's tasks, and the account-update tasks gain an account-disabled check after the base
 * ones. The job's only subject is the docflow's inspection, loaded through the manager on each
 * request.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    public class SendFssReportJob : PersistedDCJob, ISendDCJob
    {
        /// <summary>
        /// Parameterless constructor marked for the ORM; it sets only the job type.
        /// </summary>
        [OnlyForNHibernate]
        public SendFssReportJob()
            : base(JobType.jtStandard)
        {
        }

        /// <summary>
        /// dc must be non-null because its report's Id is read in the base call; jobManager is
        /// optional and is passed to the base unchanged.
        /// </summary>
        public SendFssReportJob(
            [NotNull] IFssDC dc,
            [CanBeNull] IJobManager jobManager = null)
            : base(JobType.jtStandard, dc, dc.GetReport().Id, jobManager)
        {
        }

        /// <summary>
        /// Returns false whatever the manager or queue state is.
        /// </summary>
        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            return false;
        }

        public override string Text()
        {
            return "Отправка отчета ФСС";
        }

        /// <summary>
        /// Only the send task is the main task; the pre-send and base tasks are not.
        /// </summary>
        public override bool IsMainTask(ITask task)
        {
            return task is SendFssReportTask;
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            // The docflow is loaded through the given manager on every call, so the inspection
            // reflects the stored docflow at that moment.
            var dc = this.GetDC<IFssDC>(dcManager);
            return new ISubject[] { dc.Inspection };
        }

        public override JobCategory JobCategory => JobCategory.DCSending;

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Pre-send tasks come first, so the send runs only after them, and base tasks follow
            // the send.
            return this.GetBeforeSendDCTasks()
                .Concat(
                    new[]
                        {
                            typeof(SendFssReportTask)
                        })
                .Concat(base.GetTaskTypesInternal());
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            // The account-disabled check is appended after the base update-account tasks, so it
            // runs last among them.
            return base.GetUpdateAccountTasksTypes()
                .Concat(
                    new[]
                        {
                            typeof(CheckAccountDisabledTask)
                        });
        }
    }
}
