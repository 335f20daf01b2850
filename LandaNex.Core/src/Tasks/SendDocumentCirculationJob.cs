/*
 * Base for standard persisted jobs that send a document circulation. Such a job stays actual only
 * while its circulation exists and allows sending. A companion extension lists the tasks to run
 * before the send.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using System;
    using System.Collections.Generic;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    public abstract class SendDCJob : PersistedDCJob, ISendDCJob
    {
        [OnlyForNHibernate]
        protected SendDCJob()
            : base(JobType.jtStandard)
        {
        }

        protected SendDCJob(IDC dc, IDocument document, IJobManager jobManager = null)
            : this(dc, document.Id, jobManager)
        {
        }

        private SendDCJob(IDC dc, Guid documentId, IJobManager jobManager)
            : base(JobType.jtStandard, dc, documentId, jobManager)
        {
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            // The circulation is fetched again here, so CanSend reflects its current state.
            // Subclasses can narrow CanSend further.
            var dc = dcManager.FindDC(this.DCId);
            return base.IsActual(dcManager, jobQueueEditor) && dc != null && this.CanSend(dc);
        }

        public override JobCategory JobCategory
        {
            get { return JobCategory.DCSending; }
        }

        protected virtual bool CanSend(IDC dc)
        {
            return dc.CanSend;
        }
    }

    public static class SendDCJobMixin
    {
        public static IEnumerable<Type> GetBeforeSendDCTasks(this ISendDCJob job)
        {
            // Returns the same single task type for every job.
            return new[] { typeof(SendDCMetaTask) };
        }
    }
}
