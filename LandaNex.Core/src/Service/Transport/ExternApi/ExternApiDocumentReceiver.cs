/*
 * Imports documents from an external package into a document circulation of type TDC. A package
 * document is found by type or passed in. It is skipped when the dc already holds a document with
 * its id. Otherwise a proxy with decoded content and a mapped content type is built, and the
 * document is added through dcManager using a caller-supplied factory. Signatures can then be
 * imported, and the document goes to the exporter. Each imported signature is decrypted with the
 * dc account's certificate if it is GOST-ciphered, and verified against the document data. Every
 * certificate that verifies is stored with the mapped signature type.
 */
using System;
using System.Collections.Generic;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Tools;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public class ExternApiDocumentReceiver<TDC> : IExternApiDocumentReceiver<TDC>
        where TDC : IDC
    {
        public ExternApiDocumentReceiver(
            [NotNull] IDCManager dcManager,
            [NotNull] IDataCrypt dataCrypt,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager,
            [NotNull] ISignatureTypeChecker signatureTypeChecker,
            [NotNull] IDocumentExporter documentExporter,
            [NotNull] ICryptService cryptService,
            LandaNexCryptographyType cryptographyType,
            [NotNull] IMediaTypeToContentTypesConverter contentTypesConverter)
        {
            this.dcManager = dcManager;
            this.certificateManager = certificateManager;
            this.signaturesManager = signaturesManager;
            this.signatureTypeChecker = signatureTypeChecker;
            this.documentExporter = documentExporter;
            this.cryptService = cryptService;
            this.cryptographyType = cryptographyType;
            this.contentTypesConverter = contentTypesConverter;
            // dataCrypt is not stored; it is used only to build this content retriever.
            packageDocumentContentRetriever = new ExternPackageDocumentContentRetriever(dataCrypt);
        }

        public TDocument ReceiveDocument<TDocument>(
            TDC dc,
            ExternPackage package,
            string documentType,
            CreateDocument<TDocument> createDocument,
            Certificate certificate,
            bool importSignatures)
            where TDocument : Document
        {
            // Resolves the package document with GetPackageDocument. In contrast,
            // ReceiveDocumentIfExists uses FindPackageDocument and returns null when nothing is
            // found.
            return ReceiveDocument(dc, package, package.GetPackageDocument(documentType), createDocument, certificate, importSignatures);
        }

        public TDocument ReceiveDocumentIfExists<TDocument>(
            TDC dc,
            ExternPackage package,
            string documentType,
            CreateDocument<TDocument> createDocument,
            Certificate certificate,
            bool importSignatures)
            where TDocument : Document
        {
            var packageDocument = package.FindPackageDocument(documentType);
            if (packageDocument == null)
                return null;
            return ReceiveDocument(dc, package, packageDocument, createDocument, certificate, importSignatures);
        }

        public TDocument ReceiveDocument<TDocument>(
            TDC dc,
            ExternPackage package,
            ExternPackageDocument packageDocument,
            CreateDocument<TDocument> createDocument,
            Certificate certificate,
            bool importSignatures)
            where TDocument : Document
        {
            // A document already in the dc returns null. Nothing is added, signatures are not
            // imported and nothing is exported, so callers of every overload must handle null.
            if (dc.FindDocument(packageDocument.Id) != null)
                return null;
            var documentProxy = CreateDocumentProxy(package, packageDocument, certificate);
            // The factory receives the decoded content together with the content type mapped from
            // the package document's media type.
            var document = dcManager.AddDocument(
                documentProxy,
                content => createDocument(content, documentProxy.ContentType));
            if (importSignatures)
                ImportSignatures(package, document);
            // The exporter is given each newly added document, whether or not signatures were
            // imported.
            documentExporter.ExportIfNotNull(document);
            return document;
        }

        /// <summary>
        /// Builds the proxy only; nothing is added to the dc. A null certificate is passed on to
        /// the content retriever as given.
        /// </summary>
        public IDocumentProxyWithContentType ReceiveDocumentProxy(ExternPackage package, string documentType, Certificate certificate = null)
        {
            var packageDocument = package.GetPackageDocument(documentType);
            return CreateDocumentProxy(package, packageDocument, certificate);
        }

        public void ImportSignatures(ExternPackage package, IDocument document)
        {
            // Picks the package signatures whose document id matches this document's id.
            ImportSignatures(package.GetSignatures(document.Id), document);
        }

        private void ImportSignatures([NotNull] IEnumerable<ExternPackageSignature> packageSignatures, [NotNull] IDocument document)
        {
            var documentContent = document.GetDocumentContent();
            // A document without content gets no signatures, since there is nothing to verify them
            // against.
            if (!documentContent.HasContent)
                return;
            var documentData = documentContent.GetData();
            // The dc account's certificate is the one used to decrypt ciphered signatures.
            var documentRecipientAccount = document.DC.GetAccount();
            foreach (var packageSignature in packageSignatures)
            {
                IData signatureData = DecryptSignature(packageSignature, documentRecipientAccount);
                // Mapping the type can throw for an unknown signer. That stops the loop, and later
                // signatures are not imported.
                var signatureType = ExternApiDocumentReceiver<TDC>.GetSignatureType(packageSignature.Type);
                // Each certificate returned by verification is saved with the same signature
                // bytes. When verification returns none, nothing is saved for this signature.
                foreach (var certificate in cryptService.VerifySignatures(cryptographyType, documentData, signatureData))
                    CheckAndSaveSignatureFor(document, certificate, signatureType, signatureData.ReadAllBytes());
            }
        }

        private void CheckAndSaveSignatureFor(IDocument document, Certificate x509Certificate, SignatureType signatureType, byte[] signatureData)
        {
            // The type check runs before anything is stored.
            signatureTypeChecker.Check(signatureType);
            SaveSignatureFor(document, x509Certificate, signatureType, signatureData);
        }

        private void SaveSignatureFor(IDocument document, Certificate x509Certificate, SignatureType signatureType, byte[] signatureData)
        {
            // The certificate is added only if missing, and the stored instance is used for the
            // signature. The signature is likewise added only if it does not exist yet.
            var certificate = certificateManager.AddCertificateIfNotExists(x509Certificate, false);
            signaturesManager.AddSignatureIfNotExists(document, certificate, signatureType, signatureData);
        }

        /// <summary>
        /// Organization maps to Organization, CounterParty to Provider, and PFR and ZPI to
        /// Inspection. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private static SignatureType GetSignatureType(ExternSignerEnum signatureTypeName)
        {
            if (signatureTypeName == ExternSignerEnum.Organization) return SignatureTypes.Organization;
            if (signatureTypeName == ExternSignerEnum.CounterParty) return SignatureTypes.Provider;
            if (signatureTypeName == ExternSignerEnum.PFR || signatureTypeName == ExternSignerEnum.ZPI) return SignatureTypes.Inspection;
            throw new ArgumentOutOfRangeException("signatureTypeName");
        }

        private IDocumentProxyWithContentType CreateDocumentProxy(ExternPackage package, ExternPackageDocument packageDocument, Certificate certificate)
        {
            // The content type comes from the document's declared media type, not from its bytes.
            var contentType = contentTypesConverter.GetContentType(packageDocument.ContentType);
            var content = packageDocumentContentRetriever.GetContent(package, packageDocument, certificate);
            return DocumentProxyFactory.Create(packageDocument.Id, content, contentType);
        }

        private IData DecryptSignature(ExternPackageSignature packageSignature, [NotNull] IServerAccount recipientAccount)
        {
            // Only GostCipher content is decrypted; every other encryption type is returned as the
            // raw bytes.
            IDataWithSize signatureData = new MemoryData(packageSignature.ContentBytes);
            if (packageSignature.EncryptionType == ExternEncryptionEnum.GostCipher)
                signatureData = cryptService.Decrypt(cryptographyType, signatureData, recipientAccount.Certificate);
            return signatureData;
        }

        private readonly IDCManager dcManager;
        private readonly ICertificateManager certificateManager;
        private readonly ISignaturesManager signaturesManager;
        private readonly ISignatureTypeChecker signatureTypeChecker;
        private readonly IDocumentExporter documentExporter;
        private readonly ICryptService cryptService;
        private readonly LandaNexCryptographyType cryptographyType;
        private readonly IExternPackageDocumentContentRetriever packageDocumentContentRetriever;
        private readonly IMediaTypeToContentTypesConverter contentTypesConverter;
    }
}
