/*
 * Runs one decrypted-content sending task and records its start and finish through the metrics
 * sender under a fresh operation id. Errors already classified as client or service failures are
 * reported and rethrown unchanged. Any other error is reported and then passed to the exception
 * handler, and the handler in this document always throws a classified exception.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public class DecryptedContentSendingBackgroundTaskHandler : IBackgroundTaskHandler
    {
        public DecryptedContentSendingBackgroundTaskHandler([NotNull] IDecryptedContentSender decryptedContentSender, [NotNull] IDecryptedContentSendingExceptionHandler exceptionHandler, [NotNull] IDecryptedContentSendingMetricsSender metricsSender)
        {
            this.decryptedContentSender = decryptedContentSender ?? throw new ArgumentNullException(nameof(decryptedContentSender));
            this.exceptionHandler = exceptionHandler ?? throw new ArgumentNullException(nameof(exceptionHandler));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        public void Handle(BackgroundTask task, log4net.ILog log)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (log == null)
                throw new ArgumentNullException(nameof(log));

            // A new id per call pairs the start and finish metrics of this run, even when the same
            // task is handled again.
            var operationId = Guid.NewGuid();
            try
            {
                metricsSender.SubmitHandlingStart(operationId, task);

                decryptedContentSender.SendFor(task);

                metricsSender.SubmitHandlingFinish(operationId, task, null);
            }
            catch (Exception ex) when (ex is BackgroundTaskClientException || ex is BackgroundTaskServiceException)
            {
                metricsSender.SubmitHandlingFinish(operationId, task, ex);
                throw;
            }
            catch (Exception ex)
            {
                // Finish is submitted before the exception handler runs, because that handler
                // throws and nothing after it would execute.
                metricsSender.SubmitHandlingFinish(operationId, task, ex);

                exceptionHandler.Handle(ex);
            }
        }

        private readonly IDecryptedContentSender decryptedContentSender;
        private readonly IDecryptedContentSendingExceptionHandler exceptionHandler;
        private readonly IDecryptedContentSendingMetricsSender metricsSender;
    }
}
