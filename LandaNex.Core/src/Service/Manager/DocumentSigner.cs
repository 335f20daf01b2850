/*
 * Signs a document's content with a certificate and records both the certificate and the resulting
 * signature. The two public methods differ only in which signing call they hand to a shared
 * helper. That helper checks its arguments, runs the call, registers the certificate if needed,
 * and then stores the signature bytes against the document. The container builds the signing
 * service through the factory, while the other constructor takes a ready service.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using System;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class DocumentSigner : IDocumentSigner
    {
        [RoboContainer.Infection.ContainerConstructor]
        public DocumentSigner([NotNull] ITrustworthySignCryptServiceFactory signCryptServiceFactory, [NotNull] ICertificateManager certificateManager, [NotNull] ISignaturesManager signaturesManager)
            : this(signCryptServiceFactory.Create(false), certificateManager, signaturesManager)
        {
        }

        public DocumentSigner([NotNull] ITrustworthySignCryptService signCryptService, [NotNull] ICertificateManager certificateManager, [NotNull] ISignaturesManager signaturesManager)
        {
            // Null dependencies are rejected at construction, so later calls can use them without
            // checks.
            this.signCryptService = signCryptService ?? throw new ArgumentNullException("signCryptService");
            this.certificateManager = certificateManager ?? throw new ArgumentNullException("certificateManager");
            this.signaturesManager = signaturesManager ?? throw new ArgumentNullException("signaturesManager");
        }

        public ISignature GetSignatureForDocument(LandaNexCryptographyType cryptographyType, IDocument document, Certificate certificate, SignatureTypeObsolete signatureType)
        {
            // The signing call is wrapped in a lambda so that it runs only after Sign has
            // validated the document, certificate and signature type.
            return Sign(document, certificate, signatureType, () => signCryptService.SignData(cryptographyType, DocumentExtensions.GetContentData(document), certificate));
        }

        public ISignature GetAttachedSignatureForDocument(LandaNexCryptographyType cryptographyType, IDocument document, Certificate certificate, SignatureTypeObsolete signatureType)
        {
            return Sign(document, certificate, signatureType, () => signCryptService.GetAttachedSignature(cryptographyType, DocumentExtensions.GetContentData(document), certificate));
        }

        private ISignature Sign(IDocument document, Certificate certificate, SignatureTypeObsolete signatureType, Func<IDataWithSize> createSignature)
        {
            if (document == null) throw new ArgumentNullException("document");
            if (certificate == null) throw new ArgumentNullException("certificate");
            if (signatureType == null) throw new ArgumentNullException("signatureType");

            // Signing runs before anything is stored, so a signing call that throws leaves no
            // certificate or signature record behind.
            var signature = createSignature();

            // The certificate returned by the manager, not the caller's object, is the one linked
            // to the stored signature.
            var cert = certificateManager.AddCertificateIfNotExists(certificate, false);
            var sign = signaturesManager.AddSignatureIfNotExists(document, cert, signatureType, signature.ReadAllBytes());

            return sign;
        }

        private readonly ITrustworthySignCryptService signCryptService;
        private readonly ICertificateManager certificateManager;
        private readonly ISignaturesManager signaturesManager;
    }
}
