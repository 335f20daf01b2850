/*
 * Runs one queued background task and decides what happens to its stored record afterwards.
 * Execute asks the handler factory for a handler, and TryExecute turns whatever the handler does
 * into an ExecutionResult, so no handler exception escapes that step. HandleResult then removes
 * the task on success. On failure it postpones the task by a delay from the table for that failure
 * kind, increments the matching counter and saves the task. Client failures get a fixed number of
 * retries before the task is dropped, while service and unknown failures keep retrying at their
 * longest delay; each database change runs in its own transaction on the query executor.
 */
using System;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks
{
    public class BackgroundTaskExecutor : IBackgroundTaskExecutor
    {
        public BackgroundTaskExecutor([NotNull] IBackgroundTaskHandlerFactory backgroundTaskHandlerFactory, [NotNull] IDBQueryExecutor dbQueryExecutor)
        {
            this.backgroundTaskHandlerFactory = backgroundTaskHandlerFactory ?? throw new ArgumentNullException(nameof(backgroundTaskHandlerFactory));
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
        }

        public void Execute([NotNull] BackgroundTask task, [NotNull] ILog log)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (log == null)
                throw new ArgumentNullException(nameof(log));
            // The finally logs the end line even when HandleResult throws, for example when the
            // database update fails; such an exception still propagates to the caller.
            try
            {
                log.Info($"Start executing task handler '{task.TaskHandlerTypeName}' for task with id '{task.Id}'");
                var executionResult = TryExecute(task, log);
                HandleResult(executionResult, task, log);
            }
            finally
            {
                log.Info($"End executing task handler '{task.TaskHandlerTypeName}' for task with id '{task.Id}'");
            }
        }

        /// <summary>
        /// Factory lookups count too: a missing or unresolvable handler type is raised by the
        /// factory as BackgroundTaskClientException and so is retried on the client schedule.
        /// </summary>
        private ExecutionResult TryExecute(BackgroundTask task, ILog log)
        {
            try
            {
                backgroundTaskHandlerFactory.CreateFor(task).Handle(task, log);
                return ExecutionResult.CreateForSuccess();
            }
            catch (BackgroundTaskClientException exception)
            {
                return ExecutionResult.CreateForClientException(exception);
            }
            catch (BackgroundTaskServiceException exception)
            {
                return ExecutionResult.CreateForServiceException(exception);
            }
            catch (Exception exception)
            {
                // Any other exception type lands here; the two dedicated types are caught first
                // because a catch for Exception would otherwise take them.
                return ExecutionResult.CreateForUnknownException(exception);
            }
        }

        private void HandleResult(ExecutionResult executionResult, BackgroundTask task, ILog log)
        {
            // The switch covers all four statuses, so every result either removes the task or
            // reschedules it.
            switch (executionResult.Status)
            {
            case ExecutionStatus.Success:
                Remove(task);
                break;
            case ExecutionStatus.ClientException:
                log.Error("Client exception while trying to handle task ", executionResult.Exception);
                HandleClientException(task, log);
                break;
            case ExecutionStatus.ServiceException:
                log.Error("Service exception while trying to handle task ", executionResult.Exception);
                HandleServiceException(task);
                break;
            case ExecutionStatus.UnknownException:
                log.Error("Unknown exception while trying to handle task ", executionResult.Exception);
                HandleUnknownException(task);
                break;
            }
        }

        /// <summary>
        /// The counter is read before it is incremented, so it indexes the delay for this failure:
        /// with ClientExceptionsCount 0 the task waits 1 minute and the count becomes 1. Once the
        /// count reaches 11, the table length, the task is removed, so a task that fails only with
        /// client exceptions runs at most 12 times.
        /// </summary>
        private void HandleClientException(BackgroundTask task, ILog log)
        {
            if (task.ClientExceptionsCount < clientExceptionTaskTimeouts.Length)
            {
                task.Postpone(clientExceptionTaskTimeouts[task.ClientExceptionsCount]);
                task.IncrementClientExceptionsCount();
                SaveOrUpdate(task);
            }
            else
            {
                log.Error($"The '{task.TaskHandlerTypeName}' has no more attempts");
                Remove(task);
            }
        }

        private void HandleServiceException(BackgroundTask task)
        {
            // Clamps the index to the last entry, so delays grow to one day and then stay there:
            // with ServiceExceptionsCount 3 the wait is 30 minutes, and with 20 it is index 7, one
            // day. Service failures never remove the task.
            var timeoutToPostpone = Math.Min(task.ServiceExceptionsCount, serviceExceptionTaskTimeouts.Length - 1);
            task.Postpone(serviceExceptionTaskTimeouts[timeoutToPostpone]);
            task.IncrementServiceExceptionsCount();
            SaveOrUpdate(task);
        }

        private void HandleUnknownException(BackgroundTask task)
        {
            // Same clamping over a six-entry table: count 0 waits 1 hour, and count 5 or more
            // waits 1 day.
            var timeoutToPostpone = Math.Min(task.UnknownExceptionsCount, unknownExceptionTaskTimeouts.Length - 1);
            task.Postpone(unknownExceptionTaskTimeouts[timeoutToPostpone]);
            task.IncrementUnknownExceptionsCount();
            SaveOrUpdate(task);
        }

        /// <summary>
        /// Persists the postponed time and the updated counters in a transaction of its own.
        /// </summary>
        private void SaveOrUpdate(BackgroundTask task)
        {
            dbQueryExecutor.ExecuteInTransaction<IBackgroundTaskManager>(x => x.SaveOrUpdate(task), true);
        }

        private void Remove(BackgroundTask task)
        {
            dbQueryExecutor.ExecuteInTransaction<IBackgroundTaskManager>(x => x.Remove(task), true);
        }

        private readonly IBackgroundTaskHandlerFactory backgroundTaskHandlerFactory;
        private readonly IDBQueryExecutor dbQueryExecutor;

        /// <summary>
        /// Eleven delays, from 1 minute to 5 days; the array length is also the retry limit for
        /// client failures.
        /// </summary>
        private static readonly TimeSpan[] clientExceptionTaskTimeouts =
            {
                TimeSpan.FromMinutes(1),
                TimeSpan.FromMinutes(2),
                TimeSpan.FromMinutes(5),
                TimeSpan.FromMinutes(30),
                TimeSpan.FromHours(4),
                TimeSpan.FromHours(8),
                TimeSpan.FromHours(16),
                TimeSpan.FromDays(1),
                TimeSpan.FromDays(2),
                TimeSpan.FromDays(3),
                TimeSpan.FromDays(5)
            };

        /// <summary>
        /// Eight delays ending at one day, which is reused for every later service failure.
        /// </summary>
        private static readonly TimeSpan[] serviceExceptionTaskTimeouts =
            {
                TimeSpan.FromMinutes(1),
                TimeSpan.FromMinutes(2),
                TimeSpan.FromMinutes(5),
                TimeSpan.FromMinutes(30),
                TimeSpan.FromHours(4),
                TimeSpan.FromHours(8),
                TimeSpan.FromHours(16),
                TimeSpan.FromDays(1)
            };

        /// <summary>
        /// Six delays from 1 hour to 1 day, so unknown failures start with a longer wait than the
        /// other two kinds.
        /// </summary>
        private static readonly TimeSpan[] unknownExceptionTaskTimeouts =
            {
                TimeSpan.FromHours(1),
                TimeSpan.FromHours(2),
                TimeSpan.FromHours(4),
                TimeSpan.FromHours(8),
                TimeSpan.FromHours(16),
                TimeSpan.FromDays(1)
            };

        /// <summary>
        /// Carries the outcome of one handler run from TryExecute to HandleResult; Exception is
        /// null for success and holds the caught exception otherwise.
        /// </summary>
        private class ExecutionResult
        {
            private ExecutionResult(ExecutionStatus status, Exception exception)
            {
                Status = status;
                Exception = exception;
            }

            public static ExecutionResult CreateForSuccess() { return new ExecutionResult(ExecutionStatus.Success, null); }

            public static ExecutionResult CreateForClientException(BackgroundTaskClientException exception)
            {
                return new ExecutionResult(ExecutionStatus.ClientException, exception);
            }

            public static ExecutionResult CreateForServiceException(BackgroundTaskServiceException exception)
            {
                return new ExecutionResult(ExecutionStatus.ServiceException, exception);
            }

            public static ExecutionResult CreateForUnknownException(Exception exception)
            {
                return new ExecutionResult(ExecutionStatus.UnknownException, exception);
            }

            public ExecutionStatus Status { get; }
            public Exception Exception { get; }
        }

        private enum ExecutionStatus
        {
            Success,
            ClientException,
            ServiceException,
            UnknownException
        }
    }
}
