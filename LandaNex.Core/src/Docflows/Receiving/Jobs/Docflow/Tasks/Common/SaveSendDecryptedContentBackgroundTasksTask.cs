/*
 * Asks the background task creation service to create decrypted content sending tasks for the
 * requested docflow's DC. A failure from that service is logged with the task name, docflow type,
 * id, organization and account key, and then swallowed, so it does not fail the job. Loading the
 * account, DC and docflow happens before the try block, and errors raised there propagate.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common
{
    public class SaveSendDecryptedContentBackgroundTasksTask<TDC> : Task
        where TDC : IDC
    {
        /// <summary>
        /// Every dependency is required; a null one fails construction with ArgumentNullException
        /// naming that parameter.
        /// </summary>
        public SaveSendDecryptedContentBackgroundTasksTask(
            [NotNull] IDCManager<TDC> dcManager,
            [NotNull] IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService,
            [NotNull] IRootLogger logger)
        {
            if (dcManager == null)
                throw new ArgumentNullException("dcManager");
            if (backgroundTasksCreationService == null)
                throw new ArgumentNullException("backgroundTasksCreationService");
            if (logger == null)
                throw new ArgumentNullException("logger");
            this.dcManager = dcManager;
            this.backgroundTasksCreationService = backgroundTasksCreationService;
            this.logger = logger;
        }

        protected override object DoExecute(IJob job)
        {
            var requestJob = (RequestLandaNexDocflowJobBase)job;
            IAccount account = requestJob.GetAccount();
            TDC dc = dcManager.Get(requestJob.DCId);
            LandaNexDocflow docflow = requestJob.GetDocflowOrThrowException();
            try
            {
                backgroundTasksCreationService.CreateForDCRequesting(account, dc, docflow);
            }
            catch (Exception ex)
            {
                // The message starts with taskName so the log line identifies this task, since the
                // exception is not rethrown.
                logger.Error(string.Format("{0}. Error while trying to create tasks for docflow '{1}' with id '{2}' at organization '{3}' in account '{4}'",
                                            taskName,
                                            docflow.Type,
                                            docflow.Id,
                                            docflow.OrganizationId,
                                            account.GetAccountKey()), ex);
            }
            // Returns null whether or not creation failed, so the result carries no success flag.
            return null;
        }

        /// <summary>
        /// private protected makes this visible to derived classes only within the same assembly.
        /// </summary>
        private protected readonly IDCManager<TDC> dcManager;
        private readonly IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService;
        private protected readonly IRootLogger logger;
        private const string taskName = "SaveSendDecryptedContentBackgroundTasksTask";
    }
}
