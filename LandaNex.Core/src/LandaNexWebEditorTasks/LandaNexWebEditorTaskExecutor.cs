/*
 * Runs one web editor task through the handler and turns the outcome into a database change.
 * Execute calls TryExecute, which catches the handler's exceptions and maps each one to an
 * ExecutionResult status. HandleResult then removes the task on success. On failure it postpones
 * the task by the timeout that the provider's list for that failure kind holds at the task's
 * counter for that kind, increments that counter and saves the task. Only task-data failures run
 * out of retries and lead to removal. Client, service and unknown failures keep reusing the last
 * timeout in their list, and this class never removes those tasks. Each save or removal runs in
 * its own transaction through the query executor.
 */
using System;

using LandaNex.Common.Tools.Extensions;

using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Timeouts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    public class LandaNexWebEditorTaskExecutor : IKELiteWebEditorTaskExecutor
    {
        public LandaNexWebEditorTaskExecutor(
            [NotNull] IKELiteWebEditorTaskHandler taskHandler,
            [NotNull] IDBQueryExecutor dbQueryExecutor,
            [NotNull] IKELiteWebEditorTaskExceptionTimeoutsProvider taskExceptionTimeoutsProvider)
        {
            this.taskHandler =
                taskHandler
                ?? throw new ArgumentNullException(nameof(taskHandler));
            this.dbQueryExecutor =
                dbQueryExecutor
                ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
            this.taskExceptionTimeoutsProvider =
                taskExceptionTimeoutsProvider
                ?? throw new ArgumentNullException(nameof(taskExceptionTimeoutsProvider));
        }

        public void Execute(
            LandaNexWebEditorTask task,
            log4net.ILog log)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (log == null)
                throw new ArgumentNullException(nameof(log));

            // The finally block writes the end log line even when HandleResult throws, for example
            // on a database error. That exception still propagates to the caller.
            try
            {
                log.Info($"Start executing {nameof(IKELiteWebEditorTaskHandler)} for task with id '{task.Id}'");
                // TryExecute never lets a handler exception escape. Any throw from Handle comes
                // back as a status in the result.
                var executionResult = TryExecute(task, log);

                HandleResult(executionResult, task, log);
            }
            finally
            {
                log.Info($"End executing {nameof(IKELiteWebEditorTaskHandler)} for task with id '{task.Id}'");
            }
        }

        private ExecutionResult TryExecute(
            LandaNexWebEditorTask task,
            log4net.ILog log)
        {
            try
            {
                // Success is reported only if Handle returns without throwing.
                taskHandler.Handle(task, log);
                return ExecutionResult.CreateForSuccess();
            }
            catch (LandaNexWebEditorTaskDataGettingException e)
            {
                return ExecutionResult.CreateForTaskDataGettingException(e);
            }
            catch (LandaNexWebEditorTaskClientException e)
            {
                return ExecutionResult.CreateForClientException(e);
            }
            catch (LandaNexWebEditorTaskServiceException e)
            {
                return ExecutionResult.CreateForServiceException(e);
            }
            catch (Exception e)
            {
                return ExecutionResult.CreateForUnknownException(e);
            }
        }

        private void HandleResult(
            ExecutionResult executionResult,
            LandaNexWebEditorTask task,
            log4net.ILog log)
        {
            // Every ExecutionStatus value has a case, so no default branch is needed. Each failure
            // is logged with its exception before the task is rescheduled.
            switch (executionResult.Status)
            {
                case ExecutionStatus.Success:
                    Remove(task);
                    break;
                case ExecutionStatus.TaskDataGettingException:
                    log.Error("Task data getting exception while trying to handle task ", executionResult.Exception);
                    HandleTaskDataGettingException(task, log);
                    break;
                case ExecutionStatus.ClientException:
                    log.Error("Client exception while trying to handle task ", executionResult.Exception);
                    HandleClientException(task, log);
                    break;
                case ExecutionStatus.ServiceException:
                    log.Error("Service exception while trying to handle task ", executionResult.Exception);
                    HandleServiceException(task, log);
                    break;
                case ExecutionStatus.UnknownException:
                    log.Error("Unknown exception while trying to handle task ", executionResult.Exception);
                    HandleUnknownException(task, log);
                    break;
            }
        }

        private void HandleTaskDataGettingException(
            LandaNexWebEditorTask task,
            log4net.ILog log)
        {
            var timeouts = taskExceptionTimeoutsProvider.Get(log);
            // This is a bounded retry. With the default list of three timeouts, failure counts 0,
            // 1 and 2 postpone the task by 5 minutes, 30 minutes and 1 day. The fourth failure
            // finds count 3, which is not less than the length 3, so the task is removed.
            if (task.TaskDataGettingExceptionsCount < timeouts.TaskDataGettingExceptionTimeouts.Length)
            {
                // The postponement reads the timeout at the current count before the count is
                // incremented. Swapping these two calls would skip the first timeout.
                task.Postpone(timeouts.TaskDataGettingExceptionTimeouts[task.TaskDataGettingExceptionsCount]);
                task.IncrementTaskDataGettingExceptionsCount();

                SaveOrUpdate(task);
            }
            else
            {
                log.Error("The 'LandaNexWebEditorTask' has no more attempts");
                Remove(task);
            }
        }

        private void HandleClientException(
            LandaNexWebEditorTask task,
            log4net.ILog log)
        {
            var timeouts = taskExceptionTimeoutsProvider.Get(log);
            // The count is clamped to the last index, so retries never stop and reuse the final
            // timeout. With the default 17 client timeouts, count 0 gives index 0 (15 s), and
            // count 20 gives Min(20, 16) = 16 (1 minute). The list must not be empty, because an
            // empty list gives index -1.
            var timeoutIndex = Math.Min(task.ClientExceptionsCount, timeouts.ClientExceptionTimeouts.Length - 1);

            task.Postpone(timeouts.ClientExceptionTimeouts[timeoutIndex]);
            task.IncrementClientExceptionsCount();

            SaveOrUpdate(task);
        }

        private void HandleServiceException(
            LandaNexWebEditorTask task,
            log4net.ILog log)
        {
            var timeouts = taskExceptionTimeoutsProvider.Get(log);
            // This uses the same clamping as client failures. With the default 25 service
            // timeouts, every failure from count 24 onward gets index 24 (10 minutes).
            var timeoutIndex = Math.Min(task.ServiceExceptionsCount, timeouts.ServiceExceptionTimeouts.Length - 1);

            task.Postpone(timeouts.ServiceExceptionTimeouts[timeoutIndex]);
            task.IncrementServiceExceptionsCount();

            SaveOrUpdate(task);
        }

        private void HandleUnknownException(
            LandaNexWebEditorTask task,
            log4net.ILog log)
        {
            var timeouts = taskExceptionTimeoutsProvider.Get(log);
            // This uses the same clamping again. Unknown failures have their own counter and their
            // own list, so they do not advance the client or service retry positions.
            var timeoutIndex = Math.Min(task.UnknownExceptionsCount, timeouts.UnknownExceptionTimeouts.Length - 1);

            task.Postpone(timeouts.UnknownExceptionTimeouts[timeoutIndex]);
            task.IncrementUnknownExceptionsCount();

            SaveOrUpdate(task);
        }

        /// <summary>
        /// This persists the task's new postponement and counters so the next attempt reads them
        /// back.
        /// </summary>
        private void SaveOrUpdate(LandaNexWebEditorTask task)
        {
            dbQueryExecutor.ExecuteInTransaction<IKELiteWebEditorTaskManager>(x => x.SaveOrUpdate(task), true);
        }

        private void Remove(LandaNexWebEditorTask task)
        {
            dbQueryExecutor.ExecuteInTransaction<IKELiteWebEditorTaskManager>(x => x.Remove(task), true);
        }

        /// <summary>
        /// Carries what TryExecute observed from the handler to HandleResult: the status, plus the
        /// caught exception, which is null only for Success. The private constructor forces
        /// creation through the factory methods, which pair each status with the matching exception
        /// type.
        /// </summary>
        private class ExecutionResult
        {
            private ExecutionResult(ExecutionStatus status, Exception exception)
            {
                Status = status;
                Exception = exception;
            }

            public static ExecutionResult CreateForSuccess()
            {
                return new ExecutionResult(ExecutionStatus.Success, null);
            }

            public static ExecutionResult CreateForTaskDataGettingException(LandaNexWebEditorTaskDataGettingException exception)
            {
                return new ExecutionResult(ExecutionStatus.TaskDataGettingException, exception);
            }

            public static ExecutionResult CreateForClientException(LandaNexWebEditorTaskClientException exception)
            {
                return new ExecutionResult(ExecutionStatus.ClientException, exception);
            }

            public static ExecutionResult CreateForServiceException(LandaNexWebEditorTaskServiceException exception)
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

        /// <summary>
        /// There is one value per catch branch in TryExecute, and each value has one case in
        /// HandleResult. A new value needs both.
        /// </summary>
        private enum ExecutionStatus
        {
            Success,
            TaskDataGettingException,
            ClientException,
            ServiceException,
            UnknownException
        }

        private readonly IKELiteWebEditorTaskHandler taskHandler;

        private readonly IDBQueryExecutor dbQueryExecutor;
        private readonly IKELiteWebEditorTaskExceptionTimeoutsProvider taskExceptionTimeoutsProvider;
    }
}
