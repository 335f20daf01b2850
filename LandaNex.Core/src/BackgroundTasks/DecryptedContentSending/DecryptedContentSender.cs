/*
 * Uploads the decrypted content of a document to drive storage and then patches the matching
 * transaction through the API so that it points at the uploaded copy. SendFor drives the flow. It
 * loads the task data from the provider, stops early when the data is not actual or the
 * opportunity checker declines, and otherwise uploads the content and patches the transaction. The
 * six collaborators come in through the constructor, which rejects null for any of them, and are
 * held in readonly fields. Nothing else is shared between calls.
 */
using System;
using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Docflows;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Docflows;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public class DecryptedContentSender : IDecryptedContentSender
    {
        public DecryptedContentSender([NotNull] IDecryptedContentSendingBackgroundTaskDataProvider taskDataProvider, [NotNull] IDecryptedContentSendingOpportunityChecker opportunityChecker,
                                      [NotNull] IKELiteApiClientFactory landanexApiClientFactory, [NotNull] IDocumentToDriveUploader documentToDriveUploader,
                                      [NotNull] IDocflowTypeConverter docflowTypeConverter, [NotNull] ITransactionPatchCreator transactionPatchCreator)
        {
            this.taskDataProvider = taskDataProvider ?? throw new ArgumentNullException(nameof(taskDataProvider));
            this.opportunityChecker = opportunityChecker ?? throw new ArgumentNullException(nameof(opportunityChecker));
            this.landanexApiClientFactory = landanexApiClientFactory ?? throw new ArgumentNullException(nameof(landanexApiClientFactory));
            this.documentToDriveUploader = documentToDriveUploader ?? throw new ArgumentNullException(nameof(documentToDriveUploader));
            this.docflowTypeConverter = docflowTypeConverter ?? throw new ArgumentNullException(nameof(docflowTypeConverter));
            this.transactionPatchCreator = transactionPatchCreator ?? throw new ArgumentNullException(nameof(transactionPatchCreator));
        }

        /// <summary>
        /// A null task throws before any lookup. Because || short-circuits, the checker is asked
        /// only when the data is actual. When either test fails the method returns without
        /// uploading or patching.
        /// </summary>
        public void SendFor(BackgroundTask task)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }
            var taskData = taskDataProvider.GetFor(task);
            if (!taskData.IsActual || !opportunityChecker.ShouldUploadDecryptedContent(taskData.Data))
            {
                return;
            }
            // The upload has to run before the patch, because the patch needs the RemoteDocument
            // that the upload returns. If the upload throws, no patch is sent.
            var remoteDocument = UploadDocument(taskData.Data);
            PatchTransaction(taskData.Data, remoteDocument);
        }

        private RemoteDocument UploadDocument(DecryptedContentSendingBackgroundTaskData taskData)
        {
            return documentToDriveUploader.UploadContentFor(taskData.Document, taskData.DriveDocumentId);
        }

        /// <summary>
        /// Builds the key that the transactions client addresses. The account key takes the portal
        /// user, abonent and user ids, in that order. The organization id, the DC id and the DC
        /// type converted to a docflow type complete the key.
        /// </summary>
        private void PatchTransaction(DecryptedContentSendingBackgroundTaskData taskData, RemoteDocument remoteDocument)
        {
            var kelitAccount = taskData.Account;
            var landanexApi = landanexApiClientFactory.CreateFor(kelitAccount);
            var transactionsClient = landanexApi.V1.TransactionsClient;
            var account = new AccountKey(kelitAccount.PortalUserId, kelitAccount.AbonentId, kelitAccount.UserId);
            var docflowKey = new DocflowKey
            {
                AccountKey = account,
                OrganizationId = taskData.OrganizationId,
                DocflowId = taskData.DC.Id,
                DocflowType = docflowTypeConverter.ToDocflowType(taskData.DC.DCType)
            };
            // The patch body comes from the creator, which picks its shape by DC type.
            var patchedTransaction = transactionPatchCreator.Create(taskData, remoteDocument);
            transactionsClient.PatchTransaction(docflowKey, patchedTransaction);
        }

        private readonly IDecryptedContentSendingBackgroundTaskDataProvider taskDataProvider;
        private readonly IDecryptedContentSendingOpportunityChecker opportunityChecker;
        private readonly IKELiteApiClientFactory landanexApiClientFactory;
        private readonly IDocumentToDriveUploader documentToDriveUploader;
        private readonly IDocflowTypeConverter docflowTypeConverter;
        private readonly ITransactionPatchCreator transactionPatchCreator;
    }
}
