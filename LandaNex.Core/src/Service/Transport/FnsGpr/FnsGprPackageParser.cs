/*
 * Decrypts encrypted package documents into zip containers, finds entries in them by file-name
 * pattern, and verifies, attaches and creates document signatures through the GNIVC crypt factory.
 * It builds on the Format4 package receiver. That base is given a decryption crypt from the same
 * factory, and the methods here ask the factory for a crypt object again on every call. A
 * container entry is reached in a fixed order: decrypt the document content, wrap it as a
 * ZipContainer, then pick the first entry name that matches a regex.
 */
using System;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcClientComponents;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    internal class FnsGprPackageParser : PackageFormat4Receiver, IFnsGprPackageParser
    {
        /// <summary>
        /// The base receiver gets a decryption crypt and the common signature type checker. The
        /// factory itself is kept so that later calls can create crypts for decryption,
        /// verification and signing.
        /// </summary>
        public FnsGprPackageParser([NotNull] IDCManager dcManager,
                                   [NotNull] ICertificateManager certificateManager,
                                   [NotNull] ISignaturesManager signaturesManager,
                                   [NotNull] ICrypt cryptoApi,
                                   [NotNull] IDocumentExporter documentExporter,
                                   [NotNull] IGnivcCryptFactory gnivcCryptFactory)
            : base(dcManager, certificateManager, signaturesManager, cryptoApi,
                   gnivcCryptFactory.CreateForDecryption(), SignatureTypeChecker.CreateCommon(), documentExporter)
        {
            this.gnivcCryptFactory = gnivcCryptFactory;
        }

        public ZipContainerEntry GetProtocolContainerEntry(ZipContainer decryptedContainer)
        {
            return GetContainerEntry(decryptedContainer, protocolPattern);
        }

        public ZipContainer DecryptContainer(PackageDocument packageDocument, Certificate certificate)
        {
            // Decrypts the document content with the given certificate and wraps the bytes as a
            // zip container. Nothing is cached, so every call decrypts again.
            return new ZipContainer(gnivcCryptFactory.CreateForDecryption().Decrypt(packageDocument.Content.TailToArray(), certificate));
        }

        public IDataWithSize DecryptAndDecompressContent(Package package, PackageDocument packageDocument, Certificate certificate)
        {
            // Delegates to the base receiver's GetContent, which does the decrypting and
            // decompressing.
            return GetContent(package, packageDocument, certificate);
        }

        public ZipContainerEntry GetInspectionSignature(ZipContainer decryptedContainer)
        {
            return GetContainerEntry(decryptedContainer, inspectionSignaturePattern);
        }

        public ZipContainerEntry GetInspectionSignature(PackageDocument packageDocument, Certificate certificateForDecrypt)
        {
            return DecryptAndDecompressContainerEntry(packageDocument, certificateForDecrypt, inspectionSignaturePattern);
        }

        public ZipContainerEntry GetContainerEntry(ZipContainer zipContainer, string containerEntryNameRegEx)
        {
            // The first name in container order that matches wins. The pattern is anchored only at
            // the end, so "a.sgn1" matches ".+\.sgn1$" but "a.sgn1.bak" does not. With no match,
            // containerEntryName is null and is passed on as it is.
            string containerEntryName = Array.Find(zipContainer.GetContainerNames(), s => Regex.IsMatch(s, containerEntryNameRegEx));
            return zipContainer.GetContainerEntry(containerEntryName);
        }

        /// <summary>
        /// Hides the base method with "new" so that it can be called through this class.
        /// </summary>
        public new void ImportSignatures(Package package, Data.IDocument document)
        {
            base.ImportSignatures(package, document);
        }

        public void VerifySignature(Data.IDocument document, byte[] signatureData, SignatureType signatureType)
        {
            var certificates = gnivcCryptFactory.CreateForDecryption().VerifySignatures(document.GetContent(), signatureData);

            // Exactly one signer certificate is required, so both unsigned data and data with
            // several signatures are rejected.
            if(certificates.Length != 1)
                throw new SignatureException("Неверное количество подписей");

            CheckAndSaveSignatureFor(document, certificates[0], signatureType, signatureData);
        }

        public void AddDocumentSignature(Data.IDocument document, Certificate certificate, SignatureType signatureType, byte[] signatureData)
        {
            SaveSignatureFor(document, certificate, signatureType, signatureData);
        }

        public void SignDocument(Data.IDocument document, Certificate userCertificate, Certificate accountCertificate)
        {
            // The signature is made with a crypt bound to the user certificate, but it is stored
            // under the account certificate as an Organization signature.
            var signature = gnivcCryptFactory.Create(userCertificate).SignData(document.GetContent(), accountCertificate);
            AddDocumentSignature(document, accountCertificate, SignatureTypes.Organization, signature);
        }

        private ZipContainerEntry DecryptAndDecompressContainerEntry([NotNull] PackageDocument packageDocument, Certificate certificate, string containerEntryNameRegEx)
        {
            ZipContainer docContainer = DecryptContainer(packageDocument, certificate);
            return GetContainerEntry(docContainer, containerEntryNameRegEx);
        }

        private readonly IGnivcCryptFactory gnivcCryptFactory;
        /// <summary>
        /// The match is case-sensitive and needs at least one character before the extension.
        /// protocolPattern below follows the same rule for ".log".
        /// </summary>
        private const string inspectionSignaturePattern = ".+\\.sgn1$";
        private const string protocolPattern = ".+\\.log$";
    }
}
