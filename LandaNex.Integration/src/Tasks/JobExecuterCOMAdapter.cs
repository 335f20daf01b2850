/*
 * Drives the core job queue for COM clients. Queries and commands are forwarded to the
 * IJobQueueManager, and ExecuteActiveJob takes the active job from the queue and runs it through
 * the IJobExecutor. The Can methods report whether the matching action is allowed. Each _Job
 * argument is unwrapped by casting it to JobCOMAdapter, so it must come from this API.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;
using TelnoVik.GARLENOR.LandaNex.Tools.Worker;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tasks
{
    [Guid("3F7E0091-3FD7-4ad9-9F07-EF8F121E17A6")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class JobExecuterCOMAdapter : _JobExecuter
    {
        private readonly IJobQueueManager jobQueueManager;
        private readonly IJobExecutor jobExecutor;

        private JobExecuterCOMAdapter(IJobQueueManager jobQueueManager, [NotNull] IJobExecutor jobExecutor)
        {
            this.jobQueueManager = jobQueueManager;
            this.jobExecutor = jobExecutor;
        }

        public bool HasUnexecutedJob()
        {
            // Returns true when the queue holds a job whose IsFinished is false.
            return jobQueueManager.HaveMatchingJob(job => !job.IsFinished());
        }

        public void PrepareStart()
        {
            jobQueueManager.RemoveFinishedJobsAndMoveToHead();
        }

        public void PrepareFinish()
        {
            jobQueueManager.RemoveNotFinishedOneSessionJobsAndMoveToHead();
        }

        public bool CanExecuteActiveJob()
        {
            return jobQueueManager.CanExecuteActiveJob();
        }

        public _MNSReportDC ExecuteActiveJob()
        {
            // The job is fetched outside the try, so a failure here propagates unwrapped. Only
            // failures from Execute are wrapped in WorkFailException, with the job attached.
            var job = jobQueueManager.GetActiveJobForExecution();
            Core.Data.MNSReport.MNSReportDC mnsReportDC;
            try
            {
                var executeActiveJob = jobExecutor.Execute(job);
                // A result that is not an MNSReportDC becomes null before it is passed to
                // MNSReportDCCOMAdapter.Create.
                mnsReportDC = executeActiveJob as Core.Data.MNSReport.MNSReportDC;
            }
            catch (Exception e)
            {
                throw new WorkFailException<IJob>(job, e);
            }
            return MNSReportDCCOMAdapter.Create(mnsReportDC);
        }

        public bool CanSkipActiveJob()
        {
            return jobQueueManager.CanSkipActiveJob();
        }

        public void SkipActiveJob()
        {
            jobQueueManager.SkipActiveJob();
        }

        public bool CanCancelActiveJob()
        {
            return jobQueueManager.CanCancelActiveJob();
        }

        public void CancelActiveJob()
        {
            jobQueueManager.CancelActiveJob();
        }

        public bool CanCancelJob(_Job job)
        {
            var coreJob = (JobCOMAdapter)job;
            return coreJob.Job.CanCancel();
        }

        public void CancelJob(_Job job)
        {
            var coreJob = (JobCOMAdapter)job;
            // Same as the two-argument overload with removeImmediate set to false.
            jobQueueManager.CancelJob(coreJob.Job, false);
        }

        public void CancelJob(_Job job, bool removeImmediate)
        {
            var coreJob = (JobCOMAdapter)job;
            jobQueueManager.CancelJob(coreJob.Job, removeImmediate);
        }

        public ICollection Jobs
        {
            // ToList materializes the jobs, so the client gets a List snapshot that implements
            // ICollection. Later changes to the queue do not appear in it.
            get { return jobQueueManager.Jobs.Select(ConvertHelper.JobConvert).ToList(); }
        }

        public _Job ActiveJob
        {
            get { return JobCOMAdapter.Create(jobQueueManager.ActiveJob); }
        }

        internal static JobExecuterCOMAdapter Create(IJobQueueManager jobQueueManager, [NotNull] IJobExecutor jobExecutor)
        {
            // Only the queue manager is checked for null; the executor is stored as given.
            return jobQueueManager == null ? null : new JobExecuterCOMAdapter(jobQueueManager, jobExecutor);
        }
    }
}
