/*
 * Receives a document whose signatures travel apart from its content. After the arguments are
 * validated, the content is downloaded and saved unchanged. If asked, each listed signature is
 * then received against the saved document, and finally the document is exported. Signatures come
 * after the save because each signature call needs the stored document.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers
{
    public class DocumentWithDetachedSignaturesReceiver : IDocumentReceiver
    {
        public DocumentWithDetachedSignaturesReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver documentDatabaseSaver,
            [NotNull] ISignatureReceiver signatureReceiver,
            [NotNull] IDocumentExporter documentExporter)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.documentDatabaseSaver = documentDatabaseSaver ?? throw new ArgumentNullException(nameof(documentDatabaseSaver));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
        }

        public TDocument Receive<TDocument>(IAccount account,
                                            IDC dc,
                                            LandaNexDocument landaNexDocument,
                                            Func<IDocumentContent, ContentType, TDocument> createDocument,
                                            bool saveSignatures) where TDocument : class, IDocument
        {
            // These null checks run before any download or save, so bad arguments leave nothing
            // stored.
            if (landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (createDocument == null)
                throw new ArgumentNullException(nameof(createDocument));

            // The downloaded content is stored as is; unlike the attached-signature receiver, no
            // signature check happens here.
            var documentContent = documentContentReceiver.Receive(account, dc, landaNexDocument);
            var document = documentDatabaseSaver.Save(dc, landaNexDocument, documentContent, createDocument);

            if (saveSignatures)
            {
                // Signatures are processed in list order, and each call gets the account,
                // circulation, saved document and source document together with one signature.
                landaNexDocument.Signatures.ForEach(
                    signature => signatureReceiver.Receive(account, dc, document, landaNexDocument, signature));
            }

            // Export runs whether or not signatures were saved.
            documentExporter.Export(document);
            return document;
        }

        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly ISignatureReceiver signatureReceiver;
        private readonly IDocumentExporter documentExporter;
    }
}
