/*
 * Wraps the job background worker and the queue manager for the jobs window. The constructor
 * relays each of their events to this class's own events, reshaping their arguments along the way.
 * The commands StartWork, CancelWork and DoExit check the worker's IsBusy before acting.
 * GetActionType maps the worker and queue state to the action the window offers. The owner window
 * passed to SetOwner is shared with the decision maker and used for the exit question.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Jobs;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// Runs the job queue on the background worker and passes its events on in the terms of the
    /// jobs window. Events come on the worker's thread; handlers move to the UI themselves.
    /// </summary>
    public class JobExecutionController : IJobExecutionController
    {
        public JobExecutionController([NotNull] IJobQueueManager jobQueueManager, [NotNull] ISynchronizationContext uiContext, [NotNull] IJobBackgroundWorker jobBackgroundWorker,
                                      [NotNull] IJobDecisionMakerWithUi jobDecisionMaker, [NotNull] IJobErrorPresentationFactory jobErrorPresentationFactory)
        {
            // The worker and the queue manager are subscribed to just below, so they must be
            // present before that.
            this.jobQueueManager = jobQueueManager ?? throw new ArgumentNullException("jobQueueManager");
            this.uiContext = uiContext ?? throw new ArgumentNullException("uiContext");
            this.jobBackgroundWorker = jobBackgroundWorker ?? throw new ArgumentNullException("jobBackgroundWorker");
            this.jobDecisionMaker = jobDecisionMaker ?? throw new ArgumentNullException("jobDecisionMaker");
            this.jobErrorPresentationFactory = jobErrorPresentationFactory ?? throw new ArgumentNullException("jobErrorPresentationFactory");

            // Each relay reads the controller's event when it fires, so handlers added after
            // construction are still reached, and "?." skips the call when there are none.
            jobBackgroundWorker.WorkStarted += args => WorkStarted?.Invoke(args);
            jobBackgroundWorker.WorkCompleted += args => WorkCompleted?.Invoke(args);
            jobBackgroundWorker.CancellationRequested += () => CancellationRequested?.Invoke();
            // The index/count pair is split into its two items. The cancel argument is dropped, so
            // progress handlers cannot stop a job.
            jobBackgroundWorker.BeforeJobExecution += (job, indexCount, cancelArgs) => ProgressChanged?.Invoke(new ProgressChangedEventArgs(job, indexCount.Item1, indexCount.Item2));
            jobBackgroundWorker.JobExecutionCompleted += (job, indexCount, result) => JobCompleted?.Invoke(job, result);
            jobBackgroundWorker.JobExecutionFailed += (job, indexCount, error) => JobFailed?.Invoke(job, error);
            // A fresh presentation is made from the error for each such failure, on the thread
            // that raised the event.
            jobBackgroundWorker.JobFailedAndUserMadeDecision += (job, error, decision) =>
                JobFailedAndUserMadeDecision?.Invoke(new JobErrorWithDecision(job, error, decision, jobErrorPresentationFactory.Create(error)));
            jobQueueManager.JobsChanged += jobs => JobsChanged?.Invoke(jobs);
        }

        public event Action<WorkStartingEventArgs> WorkStarted;
        public event Action<WorkCompletionEventArgs> WorkCompleted;
        public event Action CancellationRequested;
        public event Action<ProgressChangedEventArgs> ProgressChanged;
        public event Action<IJob, object> JobCompleted;
        public event Action<IJob, Exception> JobFailed;
        public event Action<IJobErrorWithDecision> JobFailedAndUserMadeDecision;
        public event Action<IList<IJob>> JobsChanged;

        /// <summary>
        /// The window that owns the decision dialogs.
        /// </summary>
        public void SetOwner([NotNull] IWin32Window owner)
        {
            this.owner = owner;
            // The decision maker's dialogs get the same owner as the exit question.
            jobDecisionMaker.SetOwner(owner);
        }

        public void StartWork()
        {
            // A run already going on takes the new jobs too.
            if(!jobBackgroundWorker.IsBusy)
                jobBackgroundWorker.Run(jobDecisionMaker);
        }

        public void CancelJobs(IList<IJob> jobs)
        {
            // There is no IsBusy check here; the queue manager handles the listed jobs whether or
            // not a run is going on.
            jobQueueManager.CancelJobs(jobs, true);
        }

        public void CancelWork()
        {
            // Asking an idle worker to cancel is skipped.
            if(jobBackgroundWorker.IsBusy)
                jobBackgroundWorker.Cancel();
        }

        /// <summary>
        /// While jobs run, the user is asked whether to break them off; on yes the run is cancelled
        /// and waited for.
        /// </summary>
        public bool DoExit()
        {
            if(!jobBackgroundWorker.IsBusy)
                return true;
            // The owner is still null if SetOwner was never called.
            var answer = MessageBox.Show(owner, "Выполняются задания. Прервать их выполнение и выйти?", "Выход", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if(answer != DialogResult.Yes)
                return false;
            jobBackgroundWorker.Cancel();
            // Waiting blocks the calling thread until the run has ended, so true is returned only
            // after the jobs have stopped.
            jobBackgroundWorker.WaitForCompletion();
            return true;
        }

        /// <summary>
        /// A busy worker with cancellation pending gives atStopping, a busy worker otherwise gives
        /// atStop, an idle worker with unfinished jobs gives atGo, and an idle worker with none
        /// gives atClose.
        /// </summary>
        public JobFormActionType GetActionType()
        {
            if(jobBackgroundWorker.IsBusy)
                return jobBackgroundWorker.CancellationPending ? JobFormActionType.atStopping : JobFormActionType.atStop;
            return HaveNotFinishedJobs ? JobFormActionType.atGo : JobFormActionType.atClose;
        }

        public bool HaveNotFinishedJobs
        {
            // This is read from the queue manager on each call and is not cached.
            get { return jobQueueManager.HaveNotFinishedJobs; }
        }

        public bool IsBusy()
        {
            return jobBackgroundWorker.IsBusy;
        }

        private readonly IJobQueueManager jobQueueManager;
        private readonly ISynchronizationContext uiContext;
        private readonly IJobBackgroundWorker jobBackgroundWorker;
        private readonly IJobDecisionMakerWithUi jobDecisionMaker;
        private readonly IJobErrorPresentationFactory jobErrorPresentationFactory;
        /// <summary>
        /// This stays null until SetOwner is called.
        /// </summary>
        [CanBeNull] private IWin32Window owner;
    }
}
