/*
 * Runs one decrypted-content sending task. It loads the task data and skips the task when it is no
 * longer actual or when the account's opportunities turn the feature off for the organization.
 * Otherwise it sends the content between start and finish metrics that share one attempt id.
 * Client and service task exceptions are recorded and rethrown unchanged. Any other exception is
 * recorded and passed to the exception handler, which in
 * PfrDecryptedContentSendingExceptionHandler always converts it into one of those two kinds and
 * throws.
 */
using System;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public class PfrDecryptedContentSendingBackgroundTaskHandler : IBackgroundTaskHandler
    {
        private readonly IPfrDecryptedContentSendingBackgroundTaskDataProvider     taskDataProvider;
        private readonly IPfrDecryptedContentSender                                decryptedContentSender;
        private readonly IOpportunitiesProvider                                    opportunitiesProvider;
        private readonly IPfrDecryptedContentSendingExceptionHandler               exceptionHandler;
        private readonly IPfrDecryptedContentSendingMetricsSender metricsSender;

        public PfrDecryptedContentSendingBackgroundTaskHandler([NotNull] IPfrDecryptedContentSendingBackgroundTaskDataProvider taskDataProvider,
                                                               [NotNull] IPfrDecryptedContentSender                          decryptedContentSender,
                                                               [NotNull] IOpportunitiesProvider                              opportunitiesProvider,
                                                               [NotNull] IPfrDecryptedContentSendingExceptionHandler         exceptionHandler,
                                                               [NotNull] IPfrDecryptedContentSendingMetricsSender metricsSender)
        {
            this.taskDataProvider       = taskDataProvider       ?? throw new ArgumentNullException(nameof(taskDataProvider));
            this.decryptedContentSender = decryptedContentSender ?? throw new ArgumentNullException(nameof(decryptedContentSender));
            this.opportunitiesProvider  = opportunitiesProvider  ?? throw new ArgumentNullException(nameof(opportunitiesProvider));
            this.exceptionHandler       = exceptionHandler       ?? throw new ArgumentNullException(nameof(exceptionHandler));
            this.metricsSender          = metricsSender          ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        public void Handle([NotNull] BackgroundTask task, [NotNull] ILog log)
        {
            if(task == null)
                throw new ArgumentNullException(nameof(task));
            if(log == null)
                throw new ArgumentNullException(nameof(log));

            // A new id per Handle call pairs this attempt's start and finish metrics; a retry of
            // the same task gets a different id.
            var attemptId = Guid.NewGuid();
            try
            {
                var taskData = taskDataProvider.GetFor(task);
                // IsActual must be checked first because Data is null when the task is not actual.
                // A skipped task submits no metrics at all.
                if(!taskData.IsActual || !IsFeatureEnabledFor(taskData.Data.Account, taskData.Data.OrganizationId))
                    return;

                metricsSender.SubmitHandlingStart(attemptId, task);
                decryptedContentSender.SendFor(taskData.Data.Document, taskData.Data.Account, taskData.Data.OrganizationId, taskData.Data.DC);
                // A finish without an exception is submitted only when sending returned normally.
                metricsSender.SubmitHandlingFinish(attemptId, task);
            }
            catch(Exception exception) when (exception is BackgroundTaskClientException || exception is BackgroundTaskServiceException)
            {
                metricsSender.SubmitHandlingFinish(attemptId, task, exception);
                throw;
            }
            catch(Exception exception)
            {
                metricsSender.SubmitHandlingFinish(attemptId, task, exception);
                exceptionHandler.Handle(exception);
            }
        }

        private bool IsFeatureEnabledFor([NotNull] IAccount account, Guid organizationId)
        {
            if (account == null)
                throw new ArgumentNullException();
            // The feature is on only when decrypted contents are enabled for the account and this
            // organization is not in the disabled list.
            var opportunities = opportunitiesProvider.Get(account).DecryptedContentOpportunity;
            return opportunities.EnableDecryptedContents && !opportunities.DecryptedContentsDisabledFor.Contains(organizationId);
        }
    }
}
