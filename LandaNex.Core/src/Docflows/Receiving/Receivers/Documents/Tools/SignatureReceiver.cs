/*
 * Handles a signature that arrives separately from its document. Receive gets the signature bytes,
 * either inline or over HTTP. It checks them as a detached signature over the content already
 * stored for the document, then maps the DC type and declared signature type to a role. Finally it
 * stores the certificates and the signature. The steps run in this order, so an exception from the
 * download or the check stops Receive before anything is saved.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Converters;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public class SignatureReceiver : ISignatureReceiver
    {
        public SignatureReceiver([NotNull] ISignatureTypeConverter signatureTypeConverter,
                                 [NotNull] IContentsHttpDownloaderFactory contentsHttpDownloaderFactory,
                                 [NotNull] ISignatureServiceSelector signatureServiceSelector,
                                 [NotNull] ICertificateManager certificateManager,
                                 [NotNull] ISignaturesManager signaturesManager)
        {
            this.signatureTypeConverter = signatureTypeConverter ?? throw new ArgumentNullException("signatureTypeConverter");
            this.contentsHttpDownloaderFactory = contentsHttpDownloaderFactory ?? throw new ArgumentNullException("contentsHttpDownloaderFactory");
            this.signatureServiceSelector = signatureServiceSelector ?? throw new ArgumentNullException("signatureServiceSelector");
            this.certificateManager = certificateManager ?? throw new ArgumentNullException("certificateManager");
            this.signaturesManager = signaturesManager ?? throw new ArgumentNullException("signaturesManager");
        }

        /// <summary>
        /// Downloads a detached signature, checks it against the stored document content, then
        /// records one signature per signer certificate. landaNexDocument is not null-checked here
        /// but is used to select the signature service.
        /// </summary>
        public void Receive(IAccount account, IDC dc, IDocument document, Models.LandaNexDocument landaNexDocument, Models.LandaNexSignature signature)
        {
            if (account == null) throw new ArgumentNullException("account");
            if (dc == null) throw new ArgumentNullException("dc");
            if (document == null) throw new ArgumentNullException("document");
            if (signature == null) throw new ArgumentNullException("signature");

            var signatureData = GetContent(signature, account);

            var signaturesCheckingResult = CheckSignatures(landaNexDocument, document, signatureData);

            // The signature role comes from the DC type and the signature's declared type, not
            // from the document type as in LandaNexSignatureTypeDetector.
            var signatureType = signatureTypeConverter.ToLandaNexSignatureType(dc.DCType, signature.Type);

            // Only Certificates is taken from the checking result; the rest of the result is not
            // used here.
            SaveSignatures(document, signaturesCheckingResult.Certificates, signatureType, signatureData);
        }

        private IDataWithSize GetContent(Models.LandaNexSignature signature, IAccount account)
        {
            // Inline data is converted with the ToDataWithSize extension and no downloader is
            // created; otherwise ContentUri is fetched through a new per-account downloader.
            if (signature.ContentData != null)
                return signature.ContentData.ToDataWithSize();

            var contentsHttpDownloader = contentsHttpDownloaderFactory.CreateFor(account);
            return contentsHttpDownloader.Download(signature.ContentUri);
        }

        private SignaturesCheckingResult CheckSignatures(Models.LandaNexDocument landaNexDocument, IDocument document, IDataWithSize signatureData)
        {
            // The service is chosen from the remote document model, while the checked content
            // comes from the stored IDocument, so the document content must already be stored
            // before Receive is called.
            var signatureService = signatureServiceSelector.SelectFor(landaNexDocument);

            // Both fields are set: the stored document bytes are the data, and signatureData is
            // the detached signature over them.
            var signaturesCheckingData = new SignaturesCheckingData
                {
                    ContentToCheck = document.GetContentData(),
                    Signature = signatureData
                };

            return signatureService.CheckSignatures(signaturesCheckingData);
        }

        /// <summary>
        /// Mirrors SignatureSaver.Save, but here signatureData is the detached signature alone
        /// rather than signed document data.
        /// </summary>
        private void SaveSignatures(IDocument document, TelnoVik.GARLENOR.Cryptography.Certificate[] certificates, LandaNexSignatureType signatureType, IDataWithSize signatureData)
        {
            // An empty certificate array saves nothing and raises no error.
            foreach (var signerCertificate in certificates)
            {
                // Each signer certificate is registered first, and the signature is linked to the
                // stored certificate this returns rather than the raw one.
                var certificate = certificateManager.AddCertificateIfNotExists(signerCertificate, true);

                signaturesManager.SaveSignatureOrGetExisting(document, certificate, signatureType, signatureData);
            }
        }

        private readonly ISignatureTypeConverter signatureTypeConverter;
        private readonly IContentsHttpDownloaderFactory contentsHttpDownloaderFactory;
        private readonly ISignatureServiceSelector signatureServiceSelector;
        private readonly ICertificateManager certificateManager;
        private readonly ISignaturesManager signaturesManager;
    }
}
