/*
 * Runs an action repeatedly on a long-running background task. After an initial delay it calls the
 * action, then waits successAttemptTimeout, or errorAttemptTimeout if the action threw, until
 * cancelled. Start and Stop share one lock. Start does nothing while a task exists. Stop cancels a
 * live task, waits for it, and clears the task and its token source so that Start can launch a new
 * one. The same token goes to the action and to every delay, and errors are logged, not
 * propagated.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Schedulers
{
    public class Scheduler : IScheduler
    {
        public Scheduler([NotNull] string schedulerName, [NotNull] Action<CancellationToken> action, TimeSpan launchDelay, TimeSpan successAttemptTimeout, TimeSpan errorAttemptTimeout, [NotNull] ILog log)
        {
            this.schedulerName = schedulerName ?? throw new ArgumentNullException(nameof(schedulerName));
            this.action = action ?? throw new ArgumentNullException(nameof(action));
            this.launchDelay = launchDelay;
            this.successAttemptTimeout = successAttemptTimeout;
            this.errorAttemptTimeout = errorAttemptTimeout;
            this.log = log ?? throw new ArgumentNullException(nameof(log));
            lockObject = new object();
        }

        public void Start()
        {
            lock (lockObject)
            {
                try
                {
                    log.Debug(CreateLogMessage("Start execution beginning"));
                    // A non-null task means Start already ran without a matching Stop, even if
                    // that task has since ended; a second Start is then ignored.
                    if (mainTask != null)
                        return;
                    log.Debug(CreateLogMessage("Main task staring"));
                    cancellationTokenSource = new CancellationTokenSource();
                    var token = cancellationTokenSource.Token;
                    // StartNew with an async lambda returns Task<Task>; Unwrap gives a task that
                    // completes when RunMainTaskAsync itself ends, not when it first yields.
                    mainTask = Task.Factory.StartNew(() => RunMainTaskAsync(token), token, TaskCreationOptions.LongRunning, TaskScheduler.Current).Unwrap();
                    log.Debug(CreateLogMessage("Main task started"));
                }
                finally
                {
                    log.Debug(CreateLogMessage("Start execution ending"));
                }
            }
        }

        public void Stop()
        {
            lock (lockObject)
            {
                try
                {
                    log.Debug(CreateLogMessage("Stop execution beginning"));
                    // Only a task still considered live is cancelled and waited on; the fields are
                    // cleared in every case.
                    if (IsRunning())
                        TryStop();
                    cancellationTokenSource = null;
                    mainTask = null;
                }
                finally
                {
                    log.Debug(CreateLogMessage("Stop execution ending"));
                }
            }
        }

        private bool IsRunning()
        {
            // A task that ran to completion still counts as running here, so Stop cancels it and
            // the Wait returns at once.
            return mainTask != null && mainTask.Status != TaskStatus.Canceled && mainTask.Status != TaskStatus.Faulted && cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested;
        }

        private void TryStop()
        {
            try
            {
                log.Debug(CreateLogMessage("Main task stopping"));
                cancellationTokenSource.Cancel(false);
                // RunMainTaskAsync catches its own exceptions, so this Wait normally returns once
                // the current action or delay ends, while Stop keeps holding the lock.
                mainTask.Wait();
                log.Debug("Main task stopped without errors");
            }
            catch (TaskCanceledException exception)
            {
                log.Debug(CreateLogMessage("Main task stopped with exception"), exception);
            }
        }

        private async Task RunMainTaskAsync(CancellationToken token)
        {
            try
            {
                // A cancelled delay throws TaskCanceledException, which is caught below, so
                // stopping during the launch delay skips the action entirely.
                await Task.Delay(launchDelay, token).ConfigureAwait(false);
                // The token is checked between iterations; a cancel that arrives during the action
                // takes effect at the following delay or at this check.
                while (!token.IsCancellationRequested)
                    await PerformActionAsync(token);
            }
            catch (TaskCanceledException exception)
            {
                log.Debug(CreateLogMessage("Main task canceled"), exception);
            }
            catch (Exception exception)
            {
                // Any other exception that escapes the loop is logged and ends the task, and Start
                // remains a no-op until Stop is called.
                log.Error(CreateLogMessage("Critical error during main task execution"), exception);
            }
        }

        private async Task PerformActionAsync(CancellationToken token)
        {
            TimeSpan delay;
            try
            {
                // The action runs synchronously, so its duration adds to the wait: a 2 s action
                // with a 10 s success timeout starts about every 12 s.
                action(token);
                delay = successAttemptTimeout;
            }
            catch (TaskCanceledException)
            {
                // Rethrown so that cancellation surfaced by the action ends the loop; any other
                // exception, including a plain OperationCanceledException, is logged and retried
                // after errorAttemptTimeout.
                throw;
            }
            catch (Exception exception)
            {
                log.Error(CreateLogMessage("Unknown exception during tasks batch execution"), exception);
                delay = errorAttemptTimeout;
            }

            // If cancelled here, the TaskCanceledException passes up to RunMainTaskAsync and ends
            // the loop.
            await Task.Delay(delay, token).ConfigureAwait(false);
        }

        private string CreateLogMessage(string message)
        {
            return schedulerName + ". " + message;
        }

        private readonly string schedulerName;
        private readonly Action<CancellationToken> action;
        private readonly TimeSpan launchDelay;
        private readonly TimeSpan successAttemptTimeout;
        private readonly TimeSpan errorAttemptTimeout;
        private readonly ILog log;
        private readonly object lockObject;
        private Task mainTask;
        private CancellationTokenSource cancellationTokenSource;
    }
}
