/*
 * Base class for receivers of Format4 packages. A receive call finds a package document by type or
 * Id. It skips the document when the circulation already holds one with that Id. Otherwise it
 * decrypts the content through the content retriever and saves it via DCManager. It can then
 * import the document's signatures and hand the document to the exporter. During import, each
 * package signature is decrypted with the recipient account's certificate unless it is marked
 * None. The signature is then verified against the document data, and every signing certificate is
 * type-checked and stored with the signature. The decryption crypt is shared by document content
 * and signatures.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public abstract class PackageFormat4Receiver
    {
        /// <summary>
        /// CreateCrypt is called once for decryption and once for verification, and each result is
        /// passed down the constructor chain.
        /// </summary>
        protected PackageFormat4Receiver(
            [NotNull] IDCManager dcManager,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager,
            [NotNull] ICryptServiceOld cryptService,
            [NotNull] ISignatureTypeChecker signatureTypeChecker,
            [NotNull] IDocumentExporter documentExporter)
            : this(
            dcManager,
            certificateManager,
            signaturesManager,
            cryptService.CreateCrypt(CryptographyTypes.CryptoApi),
            cryptService.CreateCrypt(CryptographyTypes.CryptoApi),
            signatureTypeChecker,
            documentExporter)
        {
        }

        /// <summary>
        /// Each ICrypt is wrapped in a DataCrypt, and both constructor chains end in the private
        /// constructor.
        /// </summary>
        protected PackageFormat4Receiver(
            [NotNull] IDCManager dcManager,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager,
            [NotNull] ICrypt cryptForDecryption,
            [NotNull] ICrypt cryptForVerifySignatures,
            [NotNull] ISignatureTypeChecker signatureTypeChecker,
            [NotNull] IDocumentExporter documentExporter)
            : this(
            dcManager,
            certificateManager,
            signaturesManager,
            new DataCrypt(cryptForDecryption, false),
            new DataCrypt(cryptForVerifySignatures, false),
            signatureTypeChecker,
            documentExporter)
        {
        }

        private PackageFormat4Receiver(
            [NotNull] IDCManager dcManager,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager,
            [NotNull] IDataCrypt cryptForDecryption,
            [NotNull] IDataCrypt cryptForVerifySignatures,
            [NotNull] ISignatureTypeChecker signatureTypeChecker,
            [NotNull] IDocumentExporter documentExporter)
        {
            if (dcManager == null)
                throw new ArgumentNullException("dcManager");

            if (certificateManager == null)
                throw new ArgumentNullException("certificateManager");

            if (signaturesManager == null)
                throw new ArgumentNullException("signaturesManager");

            if (cryptForDecryption == null)
                throw new ArgumentNullException("cryptForDecryption");

            if (cryptForVerifySignatures == null)
                throw new ArgumentNullException("cryptForVerifySignatures");

            if (signatureTypeChecker == null)
                throw new ArgumentNullException("signatureTypeChecker");

            DCManager = dcManager;
            CertificateManager = certificateManager;
            SignaturesManager = signaturesManager;
            this.cryptForDecryption = cryptForDecryption;
            this.cryptForVerifySignatures = cryptForVerifySignatures;
            this.signatureTypeChecker = signatureTypeChecker;
            this.documentExporter = documentExporter;
            // The content retriever is built on the same decryption crypt that is used for
            // signatures, so both paths decrypt the same way.
            packageDocumentContentRetriever = new PackageDocumentContentRetriever(cryptForDecryption);
        }

        public IDCManager DCManager { get; }

        public ICertificateManager CertificateManager { get; }

        public ISignaturesManager SignaturesManager { get; }

        protected void ExportDocument([CanBeNull] IDocument document)
        {
            // The parameter may be null, so a result from ReceiveDocument that was skipped can be
            // passed in directly.
            documentExporter.ExportIfNotNull(document);
        }

        [CanBeNull]
        protected TDocument ReceiveDocument<TDocument>([NotNull] IDC dc, [NotNull] Package package, string documentType, [NotNull] CreateDocument<TDocument> createDocument, Certificate certificate, bool importSignatures)
            where TDocument : Document
        {
            // A missing document type throws PackageDocumentNotFoundException here.
            // ReceiveDocumentIfExists returns null in that case instead.
            var packageDocument = package.GetPackageDocument(documentType);
            return ReceiveDocument(dc, package, packageDocument, createDocument, certificate, importSignatures);
        }

        [CanBeNull]
        protected TDocument ReceiveDocumentIfExists<TDocument>([NotNull] IDC dc, [NotNull] Package package, string documentType, [NotNull] CreateDocument<TDocument> createDocument, Certificate certificate, bool importSignatures)
            where TDocument : Document
        {
            var packageDocument = package.FindPackageDocument(documentType);
            if (packageDocument == null)
                return default(TDocument);

            return ReceiveDocument(dc, package, packageDocument, createDocument, certificate, importSignatures);
        }

        [CanBeNull]
        protected TDocument ReceiveDocument<TDocument>([NotNull] IDC dc, [NotNull] Package package, [NotNull] PackageDocument packageDocument, [NotNull] CreateDocument<TDocument> createDocument, Certificate certificate, bool importSignatures)
            where TDocument : Document
        {
            // Creation is deferred into a callback so the duplicate check in the overload below
            // runs before any content is decrypted or stored.
            return ReceiveDocument(
                dc,
                package,
                packageDocument,
                () =>
                    {
                        var documentProxy = CreateDocumentProxy(package, packageDocument, certificate);
                        // createDocument receives the saved content together with the content type
                        // that was parsed from the package document.
                        return DCManager.AddDocument(documentProxy, content => createDocument(content, documentProxy.ContentType));
                    },
                importSignatures);
        }

        [CanBeNull]
        protected TDocument ReceiveDocument<TDocument>([NotNull] IDC dc, [NotNull] Package package, [NotNull] PackageDocument packageDocument, [NotNull] Func<TDocument> saveDocument, bool importSignatures)
            where TDocument : Document
        {
            // Receiving the same package document again returns null and skips saving, signature
            // import and export, so repeated deliveries are ignored.
            var documentExists = dc.FindDocument(packageDocument.Id) != null;
            if (documentExists)
                return default(TDocument);

            var document = saveDocument();

            // With importSignatures set, the strict overload throws SignaturesNotFoundException
            // when the package has no signature for this document. By then the document has
            // already been saved.
            if (importSignatures)
                ImportSignatures(package, document);

            // Export runs after signatures are imported, so the exporter sees the document
            // together with its signatures.
            ExportDocument(document);

            return document;
        }

        protected IFileDocumentProxy ReceiveDocumentProxyIfExists(Package package, Guid id, [NotNull] string fileName, [CanBeNull] Certificate certificate = null)
        {
            var packageDocument = package.FindPackageDocument(id);
            if (packageDocument == null)
                return null;

            // These Id-based proxies carry a caller-supplied file name, while the type-based ones
            // below carry the package's content type.
            return CreateDocumentProxy(package, packageDocument, fileName, certificate);
        }

        protected IFileDocumentProxy ReceiveDocumentProxy(Package package, Guid id, [NotNull] string fileName, [CanBeNull] Certificate certificate = null)
        {
            var packageDocument = package.GetPackageDocument(id);
            return CreateDocumentProxy(package, packageDocument, fileName, certificate);
        }

        [CanBeNull]
        protected IDocumentProxyWithContentType ReceiveDocumentProxyIfExists(Package package, string documentType, [CanBeNull] Certificate certificate = null)
        {
            var packageDocument = package.FindPackageDocument(documentType);
            if (packageDocument == null)
                return null;

            return CreateDocumentProxy(package, packageDocument, certificate);
        }

        protected IDocumentProxyWithContentType ReceiveDocumentProxy(Package package, string documentType, [CanBeNull] Certificate certificate = null)
        {
            var packageDocument = package.GetPackageDocument(documentType);
            return CreateDocumentProxy(package, packageDocument, certificate);
        }

        protected void UpdateSendTimeIfNull(IDC dc, PackageInfo packageInfo)
        {
            // Only the first package that reaches a circulation with no send time sets it. Later
            // packages leave the earlier value in place.
            if (!dc.SendTime.HasValue)
                DCManager.UpdateSendTime(dc, packageInfo.PackageDateTime);
        }

        [NotNull]
        protected IDataWithSize GetContent([NotNull] Package package, [NotNull] PackageDocument packageDocument, [CanBeNull] Certificate certificate)
        {
            return packageDocumentContentRetriever.GetContent(package, packageDocument, certificate);
        }

        protected void ImportSignaturesSafely([NotNull] Package package, [NotNull] IDocument document, params SignatureType[] uniqueSignatureTypes)
        {
            // Find is used instead of Get, so a document without signatures imports nothing
            // instead of throwing.
            ImportSignatures(package.FindPackageSignatures(document.Id), document, uniqueSignatureTypes);
        }

        protected void ImportSignatures([NotNull] Package package, [NotNull] IDocument document)
        {
            // No unique types are given, so every verified signature is added even if an identical
            // one is already stored.
            ImportSignatures(package.GetPackageSignatures(document.Id), document, Array.Empty<SignatureType>());
        }

        private void ImportSignatures([NotNull] IEnumerable<PackageSignature> packageSignatures, [NotNull] IDocument document, params SignatureType[] uniqueSignatureTypes)
        {
            var documentContent = document.GetDocumentContent();
            // A document without content imports no signatures, even if the package carries some
            // for it.
            if (!documentContent.HasContent)
                return;

            var documentData = documentContent.GetData();
            // The certificate of the circulation's account is used to decrypt encrypted
            // signatures.
            var recipientAccount = document.DC.GetAccount();
            foreach (var package in packageSignatures)
            {
                var signature = DecryptSignature(package, recipientAccount);

                var type = SignatureTypes.GetSignatureType(package.Type);

                // One signature may verify to several certificates. Each certificate is saved as a
                // separate record with the same signature bytes.
                foreach (var signingCertificate in cryptForVerifySignatures.VerifySignatures(documentData, signature))
                {
                    CheckAndSaveSignatureFor(document, signingCertificate, type, signature.ReadAllBytes(), uniqueSignatureTypes);
                }
            }
        }

        protected void CheckAndSaveSignatureFor(IDocument document, Certificate x509Certificate, SignatureType signatureType, byte[] signatureData, params SignatureType[] uniqueSignatureTypes)
        {
            // The type check runs before anything is saved, so an exception from Check leaves the
            // certificate and the signature unstored.
            signatureTypeChecker.Check(signatureType);
            SaveSignatureFor(document, x509Certificate, signatureType, signatureData, uniqueSignatureTypes);
        }

        protected void SaveSignatureFor(IDocument document, Certificate x509Certificate, SignatureType signatureType, byte[] signatureData, params SignatureType[] uniqueSignatureTypes)
        {
            // The signing certificate is registered if it is unknown, and the stored certificate
            // is the one linked to the signature.
            var certificate = CertificateManager.AddCertificateIfNotExists(x509Certificate, false);

            // A null array counts as empty. For example, with uniqueSignatureTypes set to {T}, a
            // signature of type T is added only if it does not exist yet, while any other type is
            // always added.
            if (uniqueSignatureTypes != null && uniqueSignatureTypes.Contains(signatureType))
            {
                SignaturesManager.AddSignatureIfNotExists(
                    document,
                    certificate,
                    signatureType,
                    signatureData);
            }
            else
            {
                SignaturesManager.AddSignature(
                document,
                certificate,
                signatureType,
                signatureData);
            }
        }

        private IFileDocumentProxy CreateDocumentProxy(Package package, PackageDocument document, string filename, Certificate certificate)
        {
            return DocumentProxyFactory.Create(document.Id, GetContent(package, document, certificate), filename);
        }

        protected IDocumentProxyWithContentType CreateDocumentProxy(Package package, PackageDocument packageDocument, Certificate certificate)
        {
            // The package's content-type string is converted before the proxy is built, so it is
            // parsed whenever a typed proxy is created.
            var contentType = ContentTypeConverter.GetContentTypeFromString(packageDocument.ContentType);
            return DocumentProxyFactory.Create(packageDocument.Id, GetContent(package, packageDocument, certificate), contentType);
        }

        private IData DecryptSignature(PackageSignature packageSignature, [NotNull] IServerAccount recipientAccount)
        {
            // The raw package bytes are wrapped so that the unencrypted and the decrypted path
            // both return IData.
            IDataWithSize signature = new MemoryData(packageSignature.ContentBytes);

            // Signatures marked None are used exactly as they arrive in the package.
            if (packageSignature.EncryptionType != EncryptionType.None)
                signature = cryptForDecryption.Decrypt(signature, recipientAccount.Certificate);

            return signature;
        }

        /// <summary>
        /// This crypt is used for signature decryption and, through the content retriever, for
        /// document content.
        /// </summary>
        private readonly IDataCrypt cryptForDecryption;
        private readonly IDataCrypt cryptForVerifySignatures;
        private readonly ISignatureTypeChecker signatureTypeChecker;
        private readonly IDocumentExporter documentExporter;
        private readonly IPackageDocumentContentRetriever packageDocumentContentRetriever;
    }
}
