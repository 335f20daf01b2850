/*
 * Base for building outgoing external packages. Each document's content is GZip-compressed and
 * encrypted with the encryption mapped from CryptoApi, for the certificates a provider returns,
 * and then added to the package. An organization signature can also be attached. It reuses a
 * signature of that type already on the document, or else creates one through documentSigner.
 * Subclasses call the protected Add methods and may override GetFilename.
 */
using System;
using KE.API.ExternDocflowServiceV2.DocumentDescriptions;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.Cryptography;
using KE.API.TransportObjects;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public class ExternPackageGenerator
    {
        public ExternPackageGenerator(
            [NotNull] ICryptServiceOld cryptService,
            [NotNull] ISubjectDetailsCacheService subjectDetailsCacheService,
            [NotNull] IDocumentSigner documentSigner,
            [NotNull] ICryptographyTypeConverter cryptographyTypeConverter)
        {
            // cryptService is checked but not stored; it is used only to build the content packer.
            if (cryptService == null)
                throw new ArgumentNullException("cryptService");
            this.subjectDetailsCacheService = subjectDetailsCacheService ??
                                              throw new ArgumentNullException("subjectDetailsCacheService");
            this.documentSigner = documentSigner ?? throw new ArgumentNullException("documentSigner");
            this.cryptographyTypeConverter = cryptographyTypeConverter ??
                                             throw new ArgumentNullException("cryptographyTypeConverter");
            documentContentPacker = new ExternDocumentContentPacker(cryptService);
        }

        protected void AddDocumentEncrypted
        (
            ExternPackage package,
            IDocument document,
            string externDocumentType,
            string mediaType,
            ICertificatesProvider certificatesProvider
        )
        {
            var documentFilename = GetFilename(document);
            var documentData = document.GetDocumentContent().GetData();
            // CryptographyType is fixed, so every document gets the same encryption enum.
            var externEncryption = cryptographyTypeConverter.ToExternEncryptionEnum(CryptographyType);
            var packageDocument = CreateExternPackageDocument(document.Id, documentData, documentFilename,
                externDocumentType, mediaType, externEncryption, certificatesProvider);
            package.AddDocument(packageDocument);
        }

        protected void AddDocumentEncryptedWithSignature(
            ExternPackage package,
            IDocument document,
            string externDocumentType,
            string mediaType,
            Certificate certForSign,
            ICertificatesProvider certificatesProvider)
        {
            // The document is added before its signature.
            AddDocumentEncrypted(package, document, externDocumentType, mediaType, certificatesProvider);
            package.AddSignature(CreateExternPackageSignature(document, certForSign));
        }

        /// <summary>
        /// Subclasses can supply a different name than the document's own FileName.
        /// </summary>
        protected virtual string GetFilename(IDocument document)
        {
            return document.FileName;
        }

        protected ExternCompressionEnum CompressionType
        {
            get { return ExternCompressionEnum.GZip; }
        }

        protected LandaNexCryptographyType CryptographyType
        {
            get { return LandaNexCryptographyType.CryptoApi; }
        }

        private ExternPackageDocument CreateExternPackageDocument(Guid documentId, [NotNull] IDataWithSize documentData, string filename, string externDocumentType,
            string mediaType, ExternEncryptionEnum encryption, ICertificatesProvider certificatesProvider)
        {
            // A provider may be null only when encryption is None. Certificates are then null and
            // the content is only compressed.
            if (certificatesProvider == null && encryption != ExternEncryptionEnum.None)
                throw new ArgumentException("certificatesProvider");
            var certs = certificatesProvider != null ? certificatesProvider.GetCertificates(subjectDetailsCacheService) : null;
            var packedContent = documentContentPacker.GetPackedContent(documentData, CompressionType, encryption, certs);
            return new ExternPackageDocument(documentId, externDocumentType, filename, mediaType, CompressionType, encryption, packedContent, false, null);
        }

        private ExternPackageSignature CreateExternPackageSignature(IDocument document, Certificate certForSign)
        {
            // Signature type and signer come from the Organiztion constant, so every generated
            // signature is an organization one.
            var externSignatureInfo = ExternSignatureConstants.Organiztion;
            var signature = SignOrGetSignature(document, externSignatureInfo.SignType, certForSign);
            return new ExternPackageSignature(document.Id, externSignatureInfo.Signer, ExternEncryptionEnum.None, signature.Content);
        }

        private ISignature SignOrGetSignature(IDocument document, SignatureTypeObsolete signatureType, Certificate certForSign)
        {
            // When the document already has a signature with this type name, it is returned and
            // certForSign is not used.
            return
                document.FindSignature(signatureType.Name) ??
                Sign(document, signatureType, certForSign);
        }

        private ISignature Sign(IDocument document, SignatureTypeObsolete signatureType, Certificate x509Certificate)
        {
            return documentSigner.GetSignatureForDocument(CryptographyType, document, x509Certificate, signatureType);
        }

        protected readonly ISubjectDetailsCacheService subjectDetailsCacheService;
        protected readonly IDocumentSigner documentSigner;
        protected readonly ICryptographyTypeConverter cryptographyTypeConverter;
        private readonly IExternDocumentContentPacker documentContentPacker;
    }
}
