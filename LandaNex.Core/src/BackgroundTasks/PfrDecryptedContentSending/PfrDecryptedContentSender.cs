/*
 * Pushes a document's decrypted content for a docflow to the API once, then records in the
 * database that it was sent. SendFor first skips three cases: documents with no content, docflows
 * that IsEdok accepts, and content the API already reports as existing. It marks each skipped
 * document as sent so it is not picked up again. Otherwise it uploads the content and an optional
 * signature to drive storage for one day and passes their locations to the client in a
 * DecryptedContentDTO. Only then does it set the sent flag, so a failure in any upload leaves the
 * document unmarked.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client;
using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.DecryptedContents;
using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public class PfrDecryptedContentSender : IPfrDecryptedContentSender
    {
        public PfrDecryptedContentSender(
            [NotNull] IKELiteApiClientFactory landaNexApiClientFactory,
            [NotNull] IDocumentToDriveUploader documentToDriveUploader,
            [NotNull] IDataToDriveUploader dataToDriveUploader,
            [NotNull] IPfrDecryptedDocflowTypeProvider pfrDecryptedDocflowTypeProvider,
            [NotNull] IPFRReportProtocolAppendixDocumentParser appendixDocumentParser,
            [NotNull] IDBQueryExecutor dbQueryExecutor,
            [NotNull] IPfrEdokChecker edokChecker
        )
        {
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
            this.documentToDriveUploader = documentToDriveUploader ?? throw new ArgumentNullException(nameof(documentToDriveUploader));
            this.dataToDriveUploader = dataToDriveUploader ?? throw new ArgumentNullException(nameof(dataToDriveUploader));
            this.pfrDecryptedDocflowTypeProvider = pfrDecryptedDocflowTypeProvider ?? throw new ArgumentNullException(nameof(pfrDecryptedDocflowTypeProvider));
            this.appendixDocumentParser = appendixDocumentParser ?? throw new ArgumentNullException(nameof(appendixDocumentParser));
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
            this.edokChecker = edokChecker ?? throw new ArgumentNullException(nameof(edokChecker));
        }

        /// <summary>
        /// organizationId is not checked and is passed unchanged to both the Exists and Upload
        /// calls.
        /// </summary>
        public void SendFor(IHasDecryptedContentSentSign document, IAccount account, Guid organizationId, IDC dc)
        {
            if (document == null) throw new ArgumentNullException(nameof(document));
            if (account == null) throw new ArgumentNullException(nameof(account));
            if (dc == null) throw new ArgumentNullException(nameof(dc));

            if (!document.HasContent())
            {
                MarkDocumentAsSent(document);
                return;
            }

            if (edokChecker.IsEdok(dc))
            {
                MarkDocumentAsSent(document);
                return;
            }

            var client = landaNexApiClientFactory.CreateFor(account).V1.DecryptedContentsClient;
            // The client is created per account, and this one AccountKey, built from the account's
            // three ids, addresses both the existence check and the upload.
            var accountKey = new AccountKey(account.PortalUserId, account.AbonentId, account.UserId);

            var docflowType = pfrDecryptedDocflowTypeProvider.ExtractFrom(dc);
            // The check is keyed by organization, docflow type, docflow id and document id. A
            // rerun after a failure between Upload and MarkDocumentAsSent can therefore finish
            // without uploading the content a second time.
            if (client.Exists(accountKey, organizationId, docflowType, dc.Id, document.Id))
            {
                MarkDocumentAsSent(document);
                return;
            }

            // Only protocol appendix documents are parsed; every other document is sent with
            // IsPartiallySuccessful set to false.
            var isPartiallySuccessful = false;
            if (document is IPFRReportProtocolAppendixDocument appendixDocument)
            {
                isPartiallySuccessful = appendixDocumentParser.ContainsPartiallySuccessfulText(appendixDocument.GetContent());
            }

            var uploadResult = documentToDriveUploader.UploadContentFor(document, lifetimeInDays: 1);
            var signatureContentsOrDefault = GetSignatureContentOrDefault(document);
            RemoteDocument uploadSignatureResult = null;
            if (signatureContentsOrDefault != null)
            {
                // The signature is stored as opaque bytes under a new Guid on every call, with the
                // same one-day lifetime as the content.
                uploadSignatureResult = dataToDriveUploader.Upload(account, signatureContentsOrDefault, "application/octet-stream", Guid.NewGuid(), lifetimeInDays: 1);
            }

            // SignatureContentUri stays null when the document has no matching signature.
            var decryptedContentDTO = new DecryptedContentDTO
            {
                DecryptedContentUri = uploadResult.Location,
                SignatureContentUri = uploadSignatureResult?.Location,
                FileName = document.FileName,
                IsPartiallySuccessful = isPartiallySuccessful,
            };
            client.Upload(decryptedContentDTO, accountKey, organizationId, docflowType, dc.Id, document.Id);

            MarkDocumentAsSent(document);
        }

        /// <summary>
        /// Bunch documents use the first signature whose type is Chief, and any other document uses
        /// its first signature of any type. Returns null when no such signature exists, for example
        /// a bunch document that carries only non-Chief signatures.
        /// </summary>
        [CanBeNull]
        private static IDataWithSize GetSignatureContentOrDefault(IHasDecryptedContentSentSign document)
        {
            if (document is IPFRBunchDocument)
                return document.Signatures.FirstOrDefault(x => x.SignatureType == LandaNexSignatureType.PfrSignatureType.Chief)?.ContentData;

            return document.Signatures.FirstOrDefault()?.ContentData;
        }

        /// <summary>
        /// Runs in its own database transaction through the report manager, and every exit path of
        /// SendFor that does not throw ends here.
        /// </summary>
        private void MarkDocumentAsSent(IHasDecryptedContentSentSign document)
        {
            dbQueryExecutor.ExecuteInTransaction((IPFRReportManager x) => x.SetHasDecryptedContentSent(document, true));
        }

        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly IDocumentToDriveUploader documentToDriveUploader;
        private readonly IDataToDriveUploader dataToDriveUploader;
        private readonly IPfrDecryptedDocflowTypeProvider pfrDecryptedDocflowTypeProvider;
        private readonly IPFRReportProtocolAppendixDocumentParser appendixDocumentParser;
        private readonly IDBQueryExecutor dbQueryExecutor;
        private readonly IPfrEdokChecker edokChecker;
    }
}
