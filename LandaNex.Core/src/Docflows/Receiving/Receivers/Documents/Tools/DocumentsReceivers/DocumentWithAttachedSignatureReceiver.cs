/*
 * Receives a document whose signature is embedded in its content. It downloads the signed data and
 * checks it with the signature service selected for the document; the check result supplies both
 * the content stripped of the signature and the signer certificates. The stripped content is saved
 * as a new document, a signature record is optionally stored for each signer certificate, and the
 * document is exported. The order is required: saving needs the check result, signature records
 * need the saved document, and export runs last on the stored document.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers
{
    public class DocumentWithAttachedSignatureReceiver : IDocumentReceiver
    {
        public DocumentWithAttachedSignatureReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] ISignatureServiceSelector signatureServiceSelector,
            [NotNull] IDocumentDatabaseSaver documentDatabaseSaver,
            [NotNull] IKELiteSignatureTypeDetector landaNexSignatureTypeDetector,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager,
            [NotNull] IDocumentExporter documentExporter)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.signatureServiceSelector = signatureServiceSelector ?? throw new ArgumentNullException(nameof(signatureServiceSelector));
            this.documentDatabaseSaver = documentDatabaseSaver ?? throw new ArgumentNullException(nameof(documentDatabaseSaver));
            this.landaNexSignatureTypeDetector = landaNexSignatureTypeDetector ?? throw new ArgumentNullException(nameof(landaNexSignatureTypeDetector));
            this.certificateManager = certificateManager ?? throw new ArgumentNullException(nameof(certificateManager));
            this.signaturesManager = signaturesManager ?? throw new ArgumentNullException(nameof(signaturesManager));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
        }

        /// <summary>
        /// createDocument turns the stored content and its content type into the typed document; it
        /// is handed to the database saver, which calls it.
        /// </summary>
        public TDocument Receive<TDocument>(IAccount account, IDC dc, LandaNexDocument landaNexDocument, Func<IDocumentContent, ContentType, TDocument> createDocument, bool saveSignatures) where TDocument : class, IDocument
        {
            var documentDataWithSignature = documentContentReceiver.Receive(account, dc, landaNexDocument);
            var checkResult = CheckSignatures(landaNexDocument, documentDataWithSignature);
            // What gets stored is the content the signature check returned without the signature,
            // not the raw downloaded data.
            var document = documentDatabaseSaver.Save(dc, landaNexDocument, checkResult.ContentWithoutSignature, createDocument);

            // When saveSignatures is false no certificates or signatures are recorded, but the
            // document is still saved and exported.
            if (saveSignatures)
                SaveSignature(document, checkResult.Certificates, landaNexSignatureTypeDetector.Detect(landaNexDocument), documentDataWithSignature);

            documentExporter.Export(document);
            return document;
        }

        /// <summary>
        /// The signature service is chosen per document, and only the downloaded signed data is put
        /// into the checking request.
        /// </summary>
        private SignaturesCheckingResult CheckSignatures(LandaNexDocument landaNexDocument, IDataWithSize documentDataWithSignature)
        {
            var signatureService = signatureServiceSelector.SelectFor(landaNexDocument);
            var data = new SignaturesCheckingData
                {
                    ContentToCheck = documentDataWithSignature,
                };
            return signatureService.CheckSignatures(data);
        }

        /// <summary>
        /// For each signer certificate, the certificate is first added to the store if it is
        /// missing, and the stored certificate is then linked to the document through
        /// SaveSignatureOrGetExisting. Every record gets the same detected signature type and the
        /// same full signed data. An empty certificate array records nothing.
        /// </summary>
        private void SaveSignature(IDocument document, Cryptography.Certificate[] signerCertificates, LandaNexSignatureType signatureType, IDataWithSize documentDataWithSignature)
        {
            foreach (var certificate in signerCertificates)
            {
                var landaNexCertificate = certificateManager.AddCertificateIfNotExists(certificate, true);
                signaturesManager.SaveSignatureOrGetExisting(document, landaNexCertificate, signatureType, documentDataWithSignature);
            }
        }

        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly ISignatureServiceSelector signatureServiceSelector;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly IKELiteSignatureTypeDetector landaNexSignatureTypeDetector;
        private readonly ICertificateManager certificateManager;
        private readonly ISignaturesManager signaturesManager;
        private readonly IDocumentExporter documentExporter;
    }
}
