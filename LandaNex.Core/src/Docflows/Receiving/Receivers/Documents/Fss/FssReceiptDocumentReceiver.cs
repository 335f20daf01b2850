/*
 * Receives an FSS receipt that arrives as signed content wrapping an archive. The raw content is
 * fetched and its signatures are checked. The archive is then taken from the checking result, and
 * receipt data is extracted from it. That extracted data, not the raw content, is saved as an
 * FssReceiptDocument. The signer certificates and the detected signature type are then saved
 * against the stored document along with the original content, and the document is exported. Each
 * step consumes the previous step's result, so the order is fixed.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss
{
    public class FssReceiptDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// All eight collaborators are required, and the constructor throws ArgumentNullException
        /// for any null one.
        /// </summary>
        public FssReceiptDocumentReceiver([NotNull] IDocumentContentReceiver documentContentReceiver, [NotNull] IDocumentDatabaseSaver documentDatabaseSaver, [NotNull] IKELiteSignatureTypeDetector landaNexSignatureTypeDetector, [NotNull] IDocumentExporter documentExporter, [NotNull] IZipArchiveProvider archiveProvider, [NotNull] IReceiptDataExtractor receiptDataExtractor, [NotNull] ISignatureChecker signatureChecker, [NotNull] ISignatureSaver signatureSaver)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.documentDatabaseSaver = documentDatabaseSaver ?? throw new ArgumentNullException(nameof(documentDatabaseSaver));
            this.landaNexSignatureTypeDetector = landaNexSignatureTypeDetector ?? throw new ArgumentNullException(nameof(landaNexSignatureTypeDetector));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
            this.archiveProvider = archiveProvider ?? throw new ArgumentNullException(nameof(archiveProvider));
            this.receiptDataExtractor = receiptDataExtractor ?? throw new ArgumentNullException(nameof(receiptDataExtractor));
            this.signatureChecker = signatureChecker ?? throw new ArgumentNullException(nameof(signatureChecker));
            this.signatureSaver = signatureSaver ?? throw new ArgumentNullException(nameof(signatureSaver));
        }

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));

            // This is the content as downloaded, still carrying its signatures. It is kept so the
            // signature saver can store it later.
            var content = documentContentReceiver.Receive(account, dc, landaNexDocument);
            var signaturesCheckingResult = signatureChecker.Check(landaNexDocument, content);
            // The checker reports failure through the result's Exception property instead of
            // throwing. Rethrowing it here stops the receipt before anything reaches the database.
            if(signaturesCheckingResult.Exception != null)
                throw signaturesCheckingResult.Exception;

            // The archive is obtained from the checking result, not from the raw content.
            var arch = archiveProvider.Get(signaturesCheckingResult);
            var data = receiptDataExtractor.ExtractFrom(arch);
            // The stored payload is the extracted receipt data. The factory ignores the type
            // argument and dates the document with the transaction's creation date.
            var fssReceiptDocument = documentDatabaseSaver.Save(dc, landaNexDocument, data, (tmp, type) => new FssReceiptDocument(dc, tmp, transaction.CreationDate));
            // Signatures are saved against the stored document using three inputs: the
            // certificates from the check, the signature type detected from the incoming document,
            // and the original signed content.
            signatureSaver.Save(fssReceiptDocument, signaturesCheckingResult.Certificates, landaNexSignatureTypeDetector.Detect(landaNexDocument), content);
            // Export happens only after both the document and its signatures are saved.
            documentExporter.Export(fssReceiptDocument);
            return fssReceiptDocument;
        }

        public string DocumentType { get; } = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType.Fss.Receipt;

        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly IKELiteSignatureTypeDetector landaNexSignatureTypeDetector;
        private readonly IDocumentExporter documentExporter;
        private readonly IZipArchiveProvider archiveProvider;
        private readonly IReceiptDataExtractor receiptDataExtractor;
        private readonly ISignatureChecker signatureChecker;
        private readonly ISignatureSaver signatureSaver;
    }
}
