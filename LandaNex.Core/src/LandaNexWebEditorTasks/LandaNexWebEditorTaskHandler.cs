/*
 * Runs one task through the polling service and records start and finish metrics around it. A
 * successful poll records its completion status. The three task exception types are recorded and
 * rethrown unchanged. Any other exception is recorded and passed to the exception handler, which
 * in LandaNexWebEditorTaskExceptionHandler always converts it into a client or service exception.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    using System;

    using JetBrains.Annotations;
    using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;
    using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Exceptions;
    using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Metrics;

    using log4net;

    public class LandaNexWebEditorTaskHandler : IKELiteWebEditorTaskHandler
    {
        public LandaNexWebEditorTaskHandler(
            [NotNull] IKELiteWebEditorResultPollingService resultPollingService,
            [NotNull] IKELiteWebEditorTaskExceptionHandler exceptionHandler,
            [NotNull] IKELiteWebEditorTaskMetricsSender metricsSender)
        {
            this.resultPollingService = resultPollingService ?? throw new ArgumentNullException(nameof(resultPollingService));
            this.exceptionHandler = exceptionHandler ?? throw new ArgumentNullException(nameof(exceptionHandler));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        public void Handle([NotNull] LandaNexWebEditorTask task, [NotNull] ILog log)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (log == null)
                throw new ArgumentNullException(nameof(log));

            // A fresh id per call lets the metrics sender pair this start with its finish, even
            // when the same task is handled again.
            var handlingId = Guid.NewGuid();

            // The typed catch clauses come before the general one, so those exceptions keep their
            // type and bypass the exception handler.
            try
            {
                metricsSender.SubmitHandlingStart(handlingId, task);
                DocumentEditingCompletionStatus completionStatus = resultPollingService.Request(task, log);
                metricsSender.SubmitHandlingFinish(handlingId, task, completionStatus);
            }
            catch (LandaNexWebEditorTaskDataGettingException exception)
            {
                metricsSender.SubmitHandlingFinish(handlingId, task, exception);
                throw;
            }
            catch (LandaNexWebEditorTaskClientException exception)
            {
                metricsSender.SubmitHandlingFinish(handlingId, task, exception);
                throw;
            }
            catch (LandaNexWebEditorTaskServiceException exception)
            {
                metricsSender.SubmitHandlingFinish(handlingId, task, exception);
                throw;
            }
            catch (Exception exception)
            {
                // A failure from SubmitHandlingStart or any untyped error from polling lands here
                // and still gets a finish record before conversion.
                metricsSender.SubmitHandlingFinish(handlingId, task, exception);
                exceptionHandler.Handle(exception);
            }
        }

        private readonly IKELiteWebEditorResultPollingService resultPollingService;
        private readonly IKELiteWebEditorTaskExceptionHandler exceptionHandler;
        private readonly IKELiteWebEditorTaskMetricsSender metricsSender;
    }
}
