/*
 * Runs one background loop that fetches a batch of up to 30 queued web editor tasks through the
 * database query executor, hands each task to the task executor, then waits 15 seconds (30 after a
 * batch error) before the next batch. Start and Stop share the main task and its cancellation
 * source under one lock. Starting twice reuses the existing loop. Stop cancels the loop, waits for
 * it to end, then clears both fields so a later Start begins afresh. Cancellation is checked
 * between tasks and also cuts the wait short, and the loop logs every exception that reaches it
 * rather than faulting.
 */
using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;
using TelnoVik.GARLENOR.LandaNex.Tools;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    [Obsolete("jsmith. Use TelnoVik.GARLENOR.LandaNex.Tools.Schedulers.Scheduler")]
    public class LandaNexWebEditorTasksQueueScheduler : IKELiteWebEditorTasksQueueScheduler
    {
        /// <summary>
        /// Both dependencies are required, and a null one throws ArgumentNullException naming that
        /// parameter.
        /// </summary>
        public LandaNexWebEditorTasksQueueScheduler([NotNull] IDBQueryExecutor dbQueryExecutor, [NotNull] IKELiteWebEditorTaskExecutor backgroundTaskExecutor)
        {
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException("dbQueryExecutor");
            landaNexWebEditorTaskExecutor = backgroundTaskExecutor ?? throw new ArgumentNullException("backgroundTaskExecutor");
        }

        public void Start()
        {
            lock (lockObject)
                try
                {
                    log.Debug("LandaNexWebEditorTasksQueueScheduler. Start execution beginning");
                    // While mainTask is set, Start does nothing, even if that loop has already
                    // finished; only Stop clears the field.
                    if (mainTask != null)
                        return;
                    log.Debug("LandaNexWebEditorTasksQueueScheduler. Main task staring");
                    cancellationTokenSource = new CancellationTokenSource();
                    var token = cancellationTokenSource.Token;
                    // StartNew with an async lambda yields a Task<Task>, and Unwrap makes mainTask
                    // finish when the loop itself ends rather than at its first await.
                    mainTask = Task.Factory.StartNew(() => RunMainTaskAsync(token), token, TaskCreationOptions.LongRunning, TaskScheduler.Current).Unwrap();
                    log.Debug("LandaNexWebEditorTasksQueueScheduler. Main task started");
                }
                finally
                {
                    log.Debug("LandaNexWebEditorTasksQueueScheduler. Start execution ending");
                }
        }

        public void Stop()
        {
            lock (lockObject)
                try
                {
                    log.Debug("LandaNexWebEditorTasksQueueScheduler. Stop execution beginning");
                    // Cancel and wait run only for a live loop, but both fields are reset either
                    // way, so Stop is harmless to repeat.
                    if (IsRunning())
                        TryStop();
                    cancellationTokenSource = null;
                    mainTask = null;
                }
                finally
                {
                    log.Debug("LandaNexWebEditorTasksQueueScheduler. Stop execution ending");
                }
        }

        private bool IsRunning()
        {
            return mainTask != null && mainTask.Status != TaskStatus.Canceled && mainTask.Status != TaskStatus.Faulted && cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested;
        }

        private void TryStop()
        {
            try
            {
                log.Debug("LandaNexWebEditorTasksQueueScheduler. Main task stopping");
                cancellationTokenSource.Cancel();
                // Waits while holding the lock, so a concurrent Start blocks until the loop has
                // exited.
                mainTask.Wait();
                log.Debug("LandaNexWebEditorTasksQueueScheduler. Main task stopped without errors");
            }
            catch (TaskCanceledException ex)
            {
                log.Debug("LandaNexWebEditorTasksQueueScheduler. Main task stopped with exception", ex);
            }
        }

        private async Task RunMainTaskAsync(CancellationToken token)
        {
            try
            {
                // The token is checked before each batch, and a cancellation during the delay
                // surfaces as the TaskCanceledException caught below.
                while (!token.IsCancellationRequested)
                    await ExecuteNextTasksBatchAsync(token);
            }
            catch (TaskCanceledException ex)
            {
                log.Debug("LandaNexWebEditorTasksQueueScheduler. Main task canceled", ex);
            }
            catch (Exception ex)
            {
                log.Error("LandaNexWebEditorTasksQueueScheduler. Critical error during main task execution", ex);
            }
        }

        private async Task ExecuteNextTasksBatchAsync(CancellationToken token)
        {
            TimeSpan delay;
            try
            {
                // The whole batch is fetched first, so cancelling partway leaves the remaining
                // tasks of that batch unrun in this pass.
                foreach (var task in dbQueryExecutor.Execute<IKELiteWebEditorTaskManager, LandaNexWebEditorTask[]>(x => x.GetNextTasksBatch(tasksBatchSize)))
                {
                    if (token.IsCancellationRequested)
                    {
                        log.Debug("LandaNexWebEditorTasksQueueScheduler. Main task execution canceled");
                        break;
                    }
                    landaNexWebEditorTaskExecutor.Execute(task, log);
                }
                // A successful pass waits the normal 15 seconds, even when the batch was empty.
                delay = nextTasksBatchGettingTimeout;
            }
            catch (TaskCanceledException)
            {
                // Rethrown so that a cancellation ends the loop instead of being logged as a batch
                // error followed by the 30 second wait.
                throw;
            }
            catch (Exception ex)
            {
                log.Error("LandaNexWebEditorTasksQueueScheduler. Unknown exception during tasks batch execution", ex);
                delay = tasksBatchExecutionExceptionTimeout;
            }

            // Passing the token means a Stop during the 15 or 30 second wait ends it at once by
            // throwing.
            if (!token.IsCancellationRequested)
                await Task.Delay(delay, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Wait after a normal batch, then the longer wait after a failed one, then the cap on
        /// tasks fetched per batch.
        /// </summary>
        private static readonly TimeSpan nextTasksBatchGettingTimeout = TimeSpan.FromSeconds(15);
        private static readonly TimeSpan tasksBatchExecutionExceptionTimeout = TimeSpan.FromSeconds(30);
        private const int tasksBatchSize = 30;

        private readonly object lockObject = new object();
        private readonly IDBQueryExecutor dbQueryExecutor;
        private readonly IKELiteWebEditorTaskExecutor landaNexWebEditorTaskExecutor;
        private const string typeName = "LandaNexWebEditorTasksQueueScheduler";
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeName);
        /// <summary>
        /// mainTask and cancellationTokenSource are set together in Start and cleared together in
        /// Stop, always under lockObject.
        /// </summary>
        private Task mainTask;
        private CancellationTokenSource cancellationTokenSource;
    }
}
