/*
 * Provides the shared steps for building outgoing format-4 packages: turning documents into
 * package documents, either encrypted for the target subjects' certificates or stored unencrypted,
 * and attaching organisation signatures. Derived classes choose the compression kind through the
 * abstract property and may turn compression off or replace signing. Encryption and default
 * signing go through the injected services with one cryptography type fixed at construction. That
 * same type is converted into the encryption type recorded on encrypted documents. A signature
 * already on a document is reused rather than created again.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public abstract class PackageFormat4GeneratorBase
    {
        protected PackageFormat4GeneratorBase(
            [NotNull] ISubjectDetailsCacheService subjectDetailsCacheService,
            [NotNull] IDocumentSigner documentSigner,
            [NotNull] ICryptService cryptService,
            [NotNull] ICryptographyTypeConverter cryptographyTypeConverter)
        {
            // Each dependency is checked here, so a missing one fails at construction rather than
            // partway through building a package.
            SubjectDetailsCacheService = subjectDetailsCacheService ?? throw new ArgumentNullException(nameof(subjectDetailsCacheService));
            DocumentSigner = documentSigner ?? throw new ArgumentNullException(nameof(documentSigner));
            CryptService = cryptService ?? throw new ArgumentNullException(nameof(cryptService));
            CryptographyTypeConverter = cryptographyTypeConverter ?? throw new ArgumentNullException(nameof(cryptographyTypeConverter));

            // Set once and read-only, so encryption, default signing and the recorded encryption
            // type all use the same value.
            CryptographyType = LandaNexCryptographyType.CryptoApi;
        }

        /// <summary>
        /// Compresses then encrypts for the certificates of the target subjects; the package
        /// records the compression actually applied, or None when compression is off.
        /// </summary>
        protected PackageDocument CreatePackageDocumentEncrypted(IDocument document, string documentType, DocumentContentType contentType, ICertificatesProvider certificatesProvider, string cryptLogMessage = null)
        {
            // Recipient certificates are resolved through the subject details cache before any
            // content is read.
            var targetCertificates = certificatesProvider.GetCertificates(SubjectDetailsCacheService);
            IDocumentContent content = document.GetDocumentContent();

            IDataWithSize sourceData = content.GetData();
            IData compressedData = sourceData;
            var compressionType = CompressionType.None;
            // With compression on, the derived class's type is recorded. With Gzip the raw data is
            // wrapped, and with Zip the content object supplies its own zipped form.
            if (CompressDocument)
            {
                compressionType = CompressionType;
                switch (compressionType)
                {
                case CompressionType.Gzip:
                    compressedData = new GZipCompressedData(sourceData);
                    break;
                case CompressionType.Zip:
                    compressedData = content.GetZipCompressedData();
                    break;
                }
            }
            // Encryption runs on the possibly compressed data, so a reader must decrypt first and
            // then decompress.
            IDataWithSize encryptedData = CryptService.Encrypt(CryptographyType, compressedData, targetCertificates, cryptLogMessage);

            PackageDocument packageDocument = new PackageDocument(document.Id,
                                                                  documentType,
                                                                  contentType.Name,
                                                                  compressionType,
                                                                  CryptographyTypeConverter.ToEncryptionType(CryptographyType),
                                                                  encryptedData.GetStream());
            return packageDocument;
        }

        protected PackageSignature CreateDocumentSignature(IDocument document, SignatureTypeObsolete signatureType, Certificate certForSign)
        {
            // A signature of the requested type already on the document is reused; signing happens
            // only when there is none.
            var signature = SignOrGetSignature(document, signatureType, certForSign);

            // The signature content is stored with encryption None, whichever path produced the
            // document.
            PackageSignature packageSignature = new PackageSignature(
                document.Id,
                signatureType.Name,
                TelnoVik.GARLENOR.Channel.Format4.EncryptionType.None,
                signature.Content);
            return packageSignature;
        }

        protected ISignature SignOrGetSignature(IDocument document, SignatureTypeObsolete signatureType, Certificate certForSign)
        {
            return document.FindSignature(signatureType.Name)
                ?? Sign(document, signatureType, certForSign);
        }

        /// <summary>
        /// Override point for derived generators; the default asks the document signer using this
        /// class's cryptography type.
        /// </summary>
        protected virtual ISignature Sign(IDocument document, SignatureTypeObsolete signatureType, Certificate x509Certificate)
        {
            return DocumentSigner.GetSignatureForDocument(CryptographyType, document, x509Certificate, signatureType);
        }

        protected void AddDocumentWithSignature(Package package, IDocument document, string documentType, DocumentContentType contentType, Certificate certForSign)
        {
            // The content goes in unencrypted, compressed unless disabled, and is then signed with
            // the organisation signature type.
            AddDocument(package, document.Id, document.GetContent().AsMemoryStream(), documentType, contentType);
            package.AddSignature(CreateDocumentSignature(document, Format4Constants.SignatureTypes.Organization, certForSign));
        }

        protected void AddDocument([NotNull] Package package, Guid documentId, [NotNull] Stream documentContent, string documentType, DocumentContentType contentType)
        {
            PackageDocument packageDocument = CreatePackageDocument(documentId, documentContent, documentType, contentType);
            package.AddDocument(packageDocument);
        }

        private PackageDocument CreatePackageDocument(Guid documentId, [NotNull] Stream documentContent, string documentType, DocumentContentType contentType)
        {
            // With compression off the stream is stored as is, with no compression and no
            // encryption. Otherwise the package document builds the compressed form using the
            // derived class's compression type.
            if (!CompressDocument)
                return new PackageDocument(documentId, documentType, contentType.Name, CompressionType.None, TelnoVik.GARLENOR.Channel.Format4.EncryptionType.None, documentContent);

            return PackageDocument.CreateCompressed(documentId, documentType, contentType.ToString(), documentContent, CompressionType);
        }

        /// <summary>
        /// Defaults to on; overriding it to false makes both the encrypted and the unencrypted
        /// paths store content uncompressed with type None.
        /// </summary>
        protected virtual bool CompressDocument { get { return true; } }

        protected abstract CompressionType CompressionType { get; }

        protected ISubjectDetailsCacheService SubjectDetailsCacheService { get; }

        protected IDocumentSigner DocumentSigner { get; }

        protected ICryptService CryptService { get; }

        protected ICryptographyTypeConverter CryptographyTypeConverter { get; }

        protected LandaNexCryptographyType CryptographyType { get; }
    }
}
