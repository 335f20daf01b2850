/*
 * Returns the documents of one circulation transaction that are encrypted but lack a decrypted
 * content link. It fetches the transaction through IDocflowService and filters its documents.
 */
using System;
using System.Linq;

using KE.API.ExternDocflowServiceV2.TransportObjects;
using Document = KE.API.ExternDocflowServiceV2.TransportObjects.Document;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.DCApi
{
    public class DocumentsProvider : IDocumentsProvider
    {
        [NotNull]
        private readonly IDocflowService docflowService;

        public DocumentsProvider([NotNull] IDocflowService docflowService)
        {
            this.docflowService = docflowService ?? throw new ArgumentNullException(nameof(docflowService));
        }

        /// <summary>
        /// Validates the account here so that a null fails before the remote call; the other
        /// arguments pass through unchanged.
        /// </summary>
        public Document[] GetDocumentsWithoutDecryptedContent(IAccount account, Guid organizationId, DCType dcType, Guid dcId, Guid transactionId)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            return docflowService
                   .GetTransaction(account, organizationId, dcType, dcId, transactionId)
                   .Documents
                   .Where(HasNotDecryptedContent)
                   .ToArray();
        }

        /// <summary>
        /// True only when both conditions hold, so unencrypted documents, and encrypted ones whose
        /// DecryptedContentLink is already set, are excluded.
        /// </summary>
        private bool HasNotDecryptedContent(Document document)
        {
            return document.Encrypted && document.DecryptedContentLink == null;
        }
    }
}
