/*
 * Persists an attached signature. For every signer certificate reported by a signature check, the
 * certificate is registered through ICertificateManager. A signature record linking the document,
 * that stored certificate and the signature type is then saved or fetched through
 * ISignaturesManager. The signed document data itself is stored as the signature content.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public class SignatureSaver : ISignatureSaver
    {
        public SignatureSaver(
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager)
        {
            this.certificateManager = certificateManager ?? throw new ArgumentNullException("certificateManager");
            this.signaturesManager = signaturesManager ?? throw new ArgumentNullException("signaturesManager");
        }

        public void Save(IDocument document, Certificate[] signerCertificates, LandaNexSignatureType signatureType, IDataWithSize documentDataWithSignature)
        {
            if (document == null) throw new ArgumentNullException("document");
            if (signerCertificates == null) throw new ArgumentNullException("signerCertificates");
            if (signatureType == null) throw new ArgumentNullException("signatureType");
            if (documentDataWithSignature == null) throw new ArgumentNullException("documentDataWithSignature");

            // An empty array passes the guards and saves nothing; a certificate listed twice
            // reaches both managers twice.
            foreach (var signerCertificate in signerCertificates)
            {
                var certificate = certificateManager.AddCertificateIfNotExists(signerCertificate, true);
                // The whole signed data, not a detached signature, is passed as the signature
                // content; this is what separates this path from SignatureReceiver.
                signaturesManager.SaveSignatureOrGetExisting(document,
                                                             certificate,
                                                             signatureType,
                                                             documentDataWithSignature);
            }
        }

        private readonly ICertificateManager certificateManager;
        private readonly ISignaturesManager signaturesManager;
    }
}
