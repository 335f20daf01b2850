/*
 * Decides whether a background task should upload decrypted content for its document. The feature
 * must be enabled for the account and not disabled for the organization. Then the documents in the
 * task's DC that still lack decrypted content are fetched, and the task's document must be among
 * them. For Fss the match is by detected document type rather than by id.
 */
using System;
using System.Linq;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Detectors;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DCApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public class DecryptedContentSendingOpportunityChecker : IDecryptedContentSendingOpportunityChecker
    {
        public DecryptedContentSendingOpportunityChecker(
            [NotNull] IOpportunitiesProvider opportunitiesProvider,
            [NotNull] IDocumentsProvider documentsProvider,
            [NotNull] IDocumentTypeDetector documentTypeDetector)
        {
            this.opportunitiesProvider = opportunitiesProvider ?? throw new ArgumentNullException(nameof(opportunitiesProvider));
            this.documentsProvider = documentsProvider ?? throw new ArgumentNullException(nameof(documentsProvider));
            this.documentTypeDetector = documentTypeDetector ?? throw new ArgumentNullException(nameof(documentTypeDetector));
        }

        public bool ShouldUploadDecryptedContent(DecryptedContentSendingBackgroundTaskData taskData)
        {
            if(taskData == null)
                throw new ArgumentNullException(nameof(taskData));

            // Checked first so the document query is skipped when the feature is off.
            if(!IsFeatureEnabledFor(taskData.Account, taskData.OrganizationId))
                return false;

            var documentsWithNonUploadedDecryptedContent = documentsProvider.GetDocumentsWithoutDecryptedContent(
                taskData.Account,
                taskData.OrganizationId,
                taskData.DC.DCType,
                taskData.DC.Id,
                taskData.TransactionId);

            // For Fss a pending document of the same detected type is enough: if the task's
            // document is detected as type T and any pending document has type T, the result is
            // true even when ids differ.
            if(taskData.DC.DCType == DCType.Fss)
            {
                var apiDocumentType = documentTypeDetector.DetectFor(taskData.Document);
                return documentsWithNonUploadedDecryptedContent.Any(x => x.Type == apiDocumentType);
            }

            return documentsWithNonUploadedDecryptedContent.Any(x => x.Id == taskData.Document.Id);
        }

        public bool IsFeatureEnabledFor(IAccount account, Guid organizationId)
        {
            if(account == null)
                throw new ArgumentNullException();

            var decryptedContentOpportunity = opportunitiesProvider
                .Get(account)
                .DecryptedContentOpportunity;

            // Both conditions must hold: the switch for the account is on and the organization is
            // not in its exclusion list.
            return decryptedContentOpportunity.EnableDecryptedContents
                   && !decryptedContentOpportunity.DecryptedContentsDisabledFor.Contains(organizationId);
        }

        private readonly IOpportunitiesProvider opportunitiesProvider;
        private readonly IDocumentsProvider documentsProvider;
        private readonly IDocumentTypeDetector documentTypeDetector;
    }
}
