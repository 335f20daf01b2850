/*
 * Receives one PFR bunch attachment into a PFR report container. After checking every argument and
 * that the container is a PFR report, it asks the bunch content receiver for the document's data.
 * The database saver then stores that data as a PFRAttachmentDocument. Each of the incoming
 * document's signatures is then handed to the signature receiver against that stored attachment,
 * so signatures are recorded only once the attachment exists.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Pfr;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr
{
    public class PfrBunchAttachmentDocumentReceiver : IKELiteDocumentReceiver
    {
        private readonly IPfrBunchDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver dbSaver;
        private readonly ISignatureReceiver signatureReceiver;

        public PfrBunchAttachmentDocumentReceiver(
            [NotNull] IPfrBunchDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver dbSaver,
            [NotNull] ISignatureReceiver signatureReceiver
        )
        {
            // Each dependency is checked once here, so Receive can use the fields without null
            // checks of its own.
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
        }

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if (transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if (landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));

            // Any container that is not a PFR report is rejected with an ArgumentException naming
            // its type and id; the cast value is what content reading, saving and signature
            // handling all use.
            var pfrDC = dc is IPFRReportDC ? (IPFRReportDC)dc : throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ПФР", nameof(dc));

            // The PFR bunch-specific content receiver is used here and gets the cast container,
            // not the plain dc.
            var documentDataWithSignature = documentContentReceiver.Receive(account, pfrDC, landaNexDocument);

            var attachment = dbSaver.Save(
                pfrDC,
                landaNexDocument,
                documentDataWithSignature,
                (content, contentType) => new PFRAttachmentDocument(pfrDC, content, landaNexDocument.Filename, transaction.CreationDate)
            );
            // Runs after Save because each signature is recorded against the saved attachment
            // rather than the raw incoming document.
            landaNexDocument.Signatures.ForEach(signature => signatureReceiver.Receive(account, pfrDC, attachment, landaNexDocument, signature));

            return attachment;
        }

        /// <summary>
        /// Document type key this receiver reports, taken from the PFR report attachment constant.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.PfrReport.Attachment;
    }
}
