/*
 * Drains the job queue on a BackgroundWorker thread. Run stores the decision maker and starts the
 * worker. OnDoWork then loops while the queue manager reports unfinished jobs, hands each active
 * job to the job executor and flushes it afterwards, together with any batch sub-jobs. The
 * executor's Before and After hooks are relayed as BeforeJobExecution and JobExecutionCompleted,
 * with an index and count pair read from the queue manager. When a job throws, the failure is
 * reported and the stored decision maker chooses what happens to the queue. workerIsFreeEvent is
 * reset in Run and set at the end of OnDoWork, which is how WaitForCompletion pairs with one run.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using JetBrains.Annotations;

using log4net;

using RoboContainer.Infection;

using TelnoVik.GARLENOR.LandaNex.Core.DBSizeState;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Transactions;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Runs the job queue on a single BackgroundWorker. Run, Cancel, IsBusy and CancellationPending
    /// take the same lock, so starting and stopping the worker are serialized; WaitForCompletion
    /// only waits for the worker to be free.
    /// </summary>
    [InstanceIsThreadSafe]
    public class JobBackgroundWorker : IJobBackgroundWorker
    {
        /// <summary>
        /// The container constructor builds its own BackgroundWorker; the second constructor lets a
        /// caller supply one.
        /// </summary>
        [ContainerConstructor, UsedImplicitly]
        public JobBackgroundWorker(
            [NotNull] IJobQueueManager jobQueueManager,
            IJobExecutor jobExecutor,
            IEmbargoDetector embargoDetector)
            : this(jobQueueManager, jobExecutor, new BackgroundWorker(), embargoDetector)
        {
        }

        public JobBackgroundWorker(
            [NotNull] IJobQueueManager jobQueueManager,
            IJobExecutor jobExecutor,
            [NotNull] BackgroundWorker backgroundWorker,
            IEmbargoDetector embargoDetector)
        {
            if (jobQueueManager == null)
                throw new ArgumentNullException("jobQueueManager");
            if (jobExecutor == null)
                throw new ArgumentNullException("jobExecutor");
            if (backgroundWorker == null)
                throw new ArgumentNullException("backgroundWorker");

            this.jobQueueManager = jobQueueManager;
            this.jobExecutor = jobExecutor;
            // Relays the executor's per-job hooks to this worker's events; a BeforeJobExecution
            // handler can veto a job through the CancelEventArgs it receives.
            jobExecutor.Before += Before;
            jobExecutor.After += After;

            this.backgroundWorker = backgroundWorker;

            this.embargoDetector = embargoDetector;

            backgroundWorker.WorkerReportsProgress = true;
            // Must be true, or BackgroundWorker.CancelAsync in Cancel throws
            // InvalidOperationException.
            backgroundWorker.WorkerSupportsCancellation = true;
            // DoWork runs on a thread pool thread. RunWorkerCompleted is raised on the
            // synchronization context captured by RunWorkerAsync, or on a pool thread if there is
            // none.
            backgroundWorker.DoWork += (sender, args) => OnDoWork(args);
            backgroundWorker.RunWorkerCompleted += (sender, args) => OnWorkerCompleted(args);
        }

        public IJobQueueManager JobQueueManager
        {
            get { return jobQueueManager; }
        }

        public bool Run(IJobDecisionMaker decisionMaker)
        {
            if (decisionMaker == null)
                throw new ArgumentNullException("decisionMaker");

            // Checked before the lock, so a refused run leaves the worker, the decision maker and
            // the event untouched.
            if (embargoDetector.InEmbargoMode)
                throw new EmbargoException(embargoDetector.DBEdition);

            lock (locker)
            {
                // A run already in progress is not restarted; false tells the caller nothing
                // started, and the earlier decision maker stays in effect.
                if (backgroundWorker.IsBusy)
                    return false;

                jobDecisionMaker = decisionMaker;
                // Reset inside the lock and before RunWorkerAsync, so a WaitForCompletion call
                // made right after Run returns cannot see the event still set from the previous
                // run.
                workerIsFreeEvent.Reset();
                backgroundWorker.RunWorkerAsync();

                return true;
            }
        }

        public void Cancel()
        {
            lock (locker)
            {
                // Cancellation is only a request; OnDoWork checks CancellationPending between
                // jobs, so the current job runs to its end.
                if (!backgroundWorker.IsBusy) return;
                backgroundWorker.CancelAsync();
            }
            // Raised only when a cancel was actually requested, after the lock has been released.
            CancellationRequested();
        }

        /// <summary>
        /// Each event starts with an empty handler, so it can be invoked without a null check.
        /// </summary>
        public event Action<WorkStartingEventArgs> WorkStarted = args => {};

        public event Action<WorkCompletionEventArgs> WorkCompleted = arg => {};

        public event Action CancellationRequested = () => {};

        public event Action<IJob, IndexCountPair, CancelEventArgs> BeforeJobExecution = (arg1, arg2, arg3) => {};

        public event Action<IJob, IndexCountPair, object> JobExecutionCompleted = (arg1, arg2, arg3) => {};

        public event Action<IJob, IndexCountPair, Exception> JobExecutionFailed = (arg1, arg2, arg3) => {};

        public event Action<IJob, Exception, JobProcessDecision> JobFailedAndUserMadeDecision = (arg1, arg2, arg3) => { };

        /// <summary>
        /// Blocks until the current run ends; the lock is not held while waiting, as the run itself
        /// takes it (Cancel on a failed job's Stop). If OnDoWork throws before reaching its final
        /// Set, this wait never returns.
        /// </summary>
        public void WaitForCompletion()
        {
            workerIsFreeEvent.WaitOne();
        }

        public bool IsBusy
        {
            get
            {
                lock (locker)
                {
                    return backgroundWorker.IsBusy;
                }
            }
        }

        public bool CancellationPending
        {
            get
            {
                lock (locker)
                {
                    return backgroundWorker.CancellationPending;
                }
            }
        }

        private void OnWorkerCompleted(AsyncCompletedEventArgs args)
        {
            // True when the queue holds any job whose IsAutomatic is false; the event receives the
            // negation, which is true for a queue of automatic jobs only, or an empty one.
            var userInitiated = jobQueueManager.HaveMatchingJob(x => !x.IsAutomatic);
            WorkCompleted(new WorkCompletionEventArgs(args.Cancelled, !userInitiated));
            // Error is set when OnDoWork threw. It is rethrown only after WorkCompleted, so
            // subscribers hear of completion first, and it is thrown on the thread raising
            // RunWorkerCompleted.
            if (args.Error != null)
                throw new ApplicationException("Неизвестная ошибка при выполнении задания", args.Error);
        }

        private void OnDoWork(CancelEventArgs eventArgs)
        {
            var userInitiated = jobQueueManager.HaveMatchingJob(x => !x.IsAutomatic);
            WorkStarted(new WorkStartingEventArgs(!userInitiated));

            jobQueueManager.RemoveFinishedJobsAndMoveToHead();

            while (jobQueueManager.HaveNotFinishedJobs)
            {
                // Checked at the top of each iteration, so a cancel takes effect only between
                // jobs; setting eventArgs.Cancel makes RunWorkerCompleted report Cancelled as
                // true.
                if (backgroundWorker.CancellationPending)
                {
                    eventArgs.Cancel = true;
                    break;
                }
                // Declared outside the try so that catch and finally can tell a failure to fetch a
                // job (null) from a failure to execute one.
                IJob job = null;
                try
                {
                    job = jobQueueManager.GetActiveJobForExecution();
                    jobExecutor.Execute(job);
                }
                catch (Exception error)
                {
                    // A null job means GetActiveJobForExecution threw, so there is nothing to
                    // report, decide on or flush; the error is only logged.
                    if (job != null)
                    {
                        log.Error($"Ошибка при выполнении задания {job.GetType()}.", error);

                        using (Performance.Logger("JobBackgroundWorker.JobExecutionFailed").Measure())
                        {
                            // Progress is read at the moment of failure; for example,
                            // ActiveJobIndex 2 and JobsCount 5 give the pair (2, 5).
                            var progress = new IndexCountPair(jobQueueManager.ActiveJobIndex, jobQueueManager.JobsCount);
                            JobExecutionFailed(job, progress, error);
                        }
                        // HandleJobFailure may call Cancel, which takes the lock; this works from
                        // here because OnDoWork holds no lock.
                        using (Performance.Logger("JobBackgroundWorker.HandleJobFailure").Measure())
                            HandleJobFailure(job, error);
                    }
                    else
                    {
                        log.Error("Непредвиденная ошибка при выполнении задания.", error);
                    }
                }
                finally
                {
                    // Runs after success and after failure alike, so a failed job is flushed too,
                    // once HandleJobFailure has skipped or cancelled it.
                    if(job != null)
                    {
                        using (Performance.Logger("JobBackgroundWorker.FlushFinishedJobs").Measure())
                        {
                            // A batch is flushed with all of its sub-jobs; a batch with 3 sub-jobs
                            // flushes 4 jobs.
                            var jobs = new[] { job };
                            var batchJob = job as IBatchJob;
                            if(batchJob != null)
                            {
                                jobs = jobs.Concat(batchJob.SubJobs).ToArray();
                            }
                            jobQueueManager.FlushFinishedJobs(jobs);
                        }
                        // Metrics are submitted after the flush, for every job that was fetched,
                        // whether it failed or not.
                        job.SubmitJobCompletionMetrics();
                    }
                }
            }

            // Runs whether the loop ended normally or through a cancel, and before the Set, so
            // WaitForCompletion returns only after this cleanup.
            jobQueueManager.RemoveNotFinishedOneSessionJobsAndMoveToHead();
            // Set before RunWorkerCompleted is raised, so WaitForCompletion can return before the
            // WorkCompleted handlers run.
            workerIsFreeEvent.Set();
        }

        /// <summary>
        /// Raised on the thread that executes the job. For batch sub-jobs that is each sub-job's
        /// own thread, and the progress pair then shows the queue's active index, not the
        /// sub-job's.
        /// </summary>
        private void Before(IJob job, CancelEventArgs jobEventArgs)
        {
            using var performance = Performance.Logger("JobBackgroundWorker.BeforeJobExecution").Measure();
            var progress = new IndexCountPair(jobQueueManager.ActiveJobIndex, jobQueueManager.JobsCount);
            BeforeJobExecution(job, progress, jobEventArgs);
        }

        /// <summary>
        /// Raised only when ExecuteInternal finished the job without catching an exception; result
        /// is what the job returned.
        /// </summary>
        private void After(IJob job, object result)
        {
            using var performance = Performance.Logger("JobBackgroundWorker.JobExecutionCompleted").Measure();
            var progress = new IndexCountPair(jobQueueManager.ActiveJobIndex, jobQueueManager.JobsCount);
            JobExecutionCompleted(job, progress, result);
        }

        private void HandleJobFailure([NotNull] IJob failedJob, [NotNull] Exception error)
        {
            try
            {
                // Copied to a local because the volatile field can be replaced by Run. It is null
                // only before the first Run, since Run rejects null.
                var jobDecisionMakerDefined = jobDecisionMaker;
                var processDecision = jobDecisionMakerDefined == null ? throw new InvalidOperationException("jobDecisionMaker не инициализирован.")
                                          : jobDecisionMakerDefined.MakeDecision(failedJob, error);
                // Retry raises no decision event and changes nothing in the queue, so the next
                // iteration runs whatever GetActiveJobForExecution returns then.
                if (processDecision != JobProcessDecision.Retry)
                {
                    JobFailedAndUserMadeDecision(failedJob, error, processDecision);
                }
                switch(processDecision)
                {
                case JobProcessDecision.Skip:
                    jobQueueManager.SkipActiveJob();
                    break;
                case JobProcessDecision.Cancel:
                    jobQueueManager.CancelActiveJob();
                    break;
                // Stop cancels the active job when the job allows it, then requests cancellation
                // of the worker; the loop exits at its next check.
                case JobProcessDecision.Stop:
                    if(failedJob.CanCancel())
                        jobQueueManager.CancelActiveJob();
                    Cancel();
                    break;
                // The order of cases does not matter in a C# switch. Any value other than the four
                // named ones throws, and the catch below logs it.
                default:
                    throw new ArgumentException("Неизвестное значение типа JobProcessDecision.");
                case JobProcessDecision.Retry:
                    break;
                }
            }
            catch (Exception err)
            {
                // Every exception here, from the decision maker or from the queue calls, is logged
                // and swallowed, so the worker loop goes on.
                log.Error("Непредвиденная ошибка при обработке ошибки выполнения задания.", err);
            }
        }

        private static readonly ILog log = LogManager.GetLogger("");
        [NotNull]
        private readonly IJobQueueManager jobQueueManager;
        private readonly IJobExecutor jobExecutor;
        [NotNull]
        private readonly BackgroundWorker backgroundWorker;
        private readonly IEmbargoDetector embargoDetector;
        /// <summary>
        /// Volatile so that the worker thread reads the value Run wrote on the caller's thread.
        /// </summary>
        [CanBeNull]
        private volatile IJobDecisionMaker jobDecisionMaker;
        private readonly object locker = new object();
        /// <summary>
        /// Starts signaled, so WaitForCompletion returns at once before the first Run.
        /// </summary>
        private readonly ManualResetEvent workerIsFreeEvent = new ManualResetEvent(true);
    }
}
