/*
 * Runs a single long-lived loop that repeatedly pulls a batch of stored background tasks and hands
 * each one to the executor in turn. Start and Stop share a lock and the pair of mainTask and
 * cancellationTokenSource. Start creates both only when mainTask is null, and Stop cancels, waits
 * for the loop, then clears both so a later Start begins fresh. Each pass sleeps 5 seconds after a
 * batch, or 30 seconds after a failed one, and cancellation is checked between tasks and before
 * and during the sleep.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks
{
    [System.Obsolete("jsmith. Use TelnoVik.GARLENOR.LandaNex.Tools.Schedulers.Scheduler")]
    public class BackgroundTasksQueueScheduler : IBackgroundTasksQueueScheduler
    {
        public BackgroundTasksQueueScheduler([NotNull] IDBQueryExecutor dbQueryExecutor, [NotNull] IBackgroundTaskExecutor backgroundTaskExecutor)
        {
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
            this.backgroundTaskExecutor = backgroundTaskExecutor ?? throw new ArgumentNullException(nameof(backgroundTaskExecutor));
        }

        public void Start()
        {
            lock (lockObject)
            {
                try
                {
                    log.Debug("BackgroundTasksQueueScheduler. Start execution beginning");
                    // Start does nothing while mainTask is set, even if the loop has already ended
                    // on its own; only Stop clears it.
                    if (mainTask != null)
                        return;
                    log.Debug("BackgroundTasksQueueScheduler. Main task staring");
                    cancellationTokenSource = new CancellationTokenSource();
                    var token = cancellationTokenSource.Token;
                    // StartNew with an async lambda returns a task of a task; Unwrap makes
                    // mainTask complete when the loop itself finishes, not when the lambda first
                    // awaits, and that is what Stop waits on.
                    mainTask = Task.Factory.StartNew(() => RunMainTaskAsync(token),
                                                     token,
                                                     TaskCreationOptions.LongRunning,
                                                     TaskScheduler.Current).Unwrap();
                    log.Debug("BackgroundTasksQueueScheduler. Main task started");
                }
                finally
                {
                    log.Debug("BackgroundTasksQueueScheduler. Start execution ending");
                }
            }
        }

        public void Stop()
        {
            lock (lockObject)
            {
                try
                {
                    log.Debug("BackgroundTasksQueueScheduler. Stop execution beginning");
                    // Cancellation is skipped when the loop has already ended or was already
                    // cancelled, but the fields are cleared in every case.
                    if (IsRunning())
                        TryStop();
                    cancellationTokenSource = null;
                    mainTask = null;
                }
                finally
                {
                    log.Debug("BackgroundTasksQueueScheduler. Stop execution ending");
                }
            }
        }

        /// <summary>
        /// A task that ran to completion still counts as running here if its token was never
        /// cancelled.
        /// </summary>
        private bool IsRunning()
        {
            return mainTask != null
                   && mainTask.Status != TaskStatus.Canceled
                   && mainTask.Status != TaskStatus.Faulted
                   && cancellationTokenSource != null
                   && !cancellationTokenSource.IsCancellationRequested;
        }

        private void TryStop()
        {
            try
            {
                log.Debug("BackgroundTasksQueueScheduler. Main task stopping");
                // Cancel signals the token the loop watches; Wait then blocks the caller, while
                // holding the lock, until the handler currently running and any pending delay have
                // ended.
                cancellationTokenSource.Cancel();
                mainTask.Wait();
                log.Debug("BackgroundTasksQueueScheduler. Main task stopped without errors");
            }
            catch (TaskCanceledException exception)
            {
                log.Debug("BackgroundTasksQueueScheduler. Main task stopped with exception", exception);
            }
        }

        private async Task RunMainTaskAsync(CancellationToken token)
        {
            try
            {
                // Passes run back to back; the only pause is the delay at the end of each pass.
                while (!token.IsCancellationRequested)
                    await ExecuteNextTasksBatchAsync(token);
            }
            catch (TaskCanceledException exception)
            {
                // A cancelled delay ends the loop quietly at debug level.
                log.Debug("BackgroundTasksQueueScheduler. Main task canceled", exception);
            }
            catch (Exception exception)
            {
                // Any other escaping exception also ends the loop, so no further batches run until
                // Stop and then Start are called.
                log.Error("BackgroundTasksQueueScheduler. Critical error during main task execution", exception);
            }
        }

        private async Task ExecuteNextTasksBatchAsync(CancellationToken token)
        {
            TimeSpan sleepTimeout;
            try
            {
                // Fetches up to tasksBatchSize, 10, tasks in one query and runs them sequentially
                // on the loop, so a slow handler delays the rest of the batch. Each pass handles
                // at most 10 tasks and then waits at least 5 seconds, so 25 tasks need at least
                // three passes.
                var tasksBatch = dbQueryExecutor.Execute<IBackgroundTaskManager, BackgroundTask[]>(x => x.GetNextTasksBatch(tasksBatchSize));
                foreach (var task in tasksBatch)
                {
                    // Checking between tasks means Stop waits for at most the task currently
                    // running, not the whole batch.
                    if (token.IsCancellationRequested)
                    {
                        log.Debug("BackgroundTasksQueueScheduler. Main task execution canceled");
                        break;
                    }
                    backgroundTaskExecutor.Execute(task, log);
                }
                sleepTimeout = nextTasksBatchGettingTimeout;
            }
            catch (TaskCanceledException)
            {
                // Rethrown so a cancellation reaches RunMainTaskAsync instead of being logged as a
                // batch failure and followed by the 30-second wait.
                throw;
            }
            catch (Exception exception)
            {
                log.Error("BackgroundTasksQueueScheduler. Unknown exception during tasks batch execution", exception);
                // A failed fetch or an exception from the executor, such as a database error while
                // saving a result, backs off for 30 seconds instead of 5.
                sleepTimeout = tasksBatchExecutionExceptionTimeout;
            }
            // The delay takes the token, so Stop interrupts a sleep at once; the delay then throws
            // TaskCanceledException, which RunMainTaskAsync catches.
            if (!token.IsCancellationRequested)
                await Task.Delay(sleepTimeout, token).ConfigureAwait(false);
        }

        private static readonly TimeSpan nextTasksBatchGettingTimeout = TimeSpan.FromSeconds(5);
        private static readonly TimeSpan tasksBatchExecutionExceptionTimeout = TimeSpan.FromSeconds(30);
        private static readonly ILog log = LogManager.GetLogger("BackgroundTasksQueueScheduler");

        private readonly IDBQueryExecutor dbQueryExecutor;
        private readonly IBackgroundTaskExecutor backgroundTaskExecutor;
        private readonly object lockObject = new object();
        private Task mainTask;
        private CancellationTokenSource cancellationTokenSource;
        private const int tasksBatchSize = 10;
        private const string typeName = "BackgroundTasksQueueScheduler";
    }
}
