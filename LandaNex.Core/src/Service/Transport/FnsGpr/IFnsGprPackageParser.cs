/*
 * Opens FnsGpr format-4 packages and handles their signatures. DecryptContainer yields a decrypted
 * zip container, which the entry methods then take to pick out the protocol, the inspection
 * signature, or an entry named by a regular expression. DecryptAndDecompressContent returns a
 * document's plain data in one step. The remaining methods import, verify, add and create
 * signatures on an IDocument.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcClientComponents;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public interface IFnsGprPackageParser
    {
        [NotNull]
        IDataWithSize DecryptAndDecompressContent([NotNull] Package package, [NotNull] PackageDocument packageDocument, [CanBeNull] Certificate certificate);

        [NotNull]
        ZipContainer DecryptContainer([NotNull] PackageDocument packageDocument, [CanBeNull] Certificate certificate);

        [NotNull]
        ZipContainerEntry GetProtocolContainerEntry([NotNull] ZipContainer decryptedContainer);

        [NotNull]
        ZipContainerEntry GetInspectionSignature([NotNull] ZipContainer decryptedContainer);

        /// <summary>
        /// This overload takes the package document and a decryption certificate instead of an
        /// already decrypted container.
        /// </summary>
        [NotNull]
        ZipContainerEntry GetInspectionSignature([NotNull] PackageDocument packageDocument, [CanBeNull] Certificate certificateForDecrypt);

        /// <summary>
        /// containerEntryNameRegEx is a regular expression for the entry name; the result is
        /// annotated non-null.
        /// </summary>
        [NotNull]
        ZipContainerEntry GetContainerEntry([NotNull] ZipContainer zipContainer, [NotNull] string containerEntryNameRegEx);

        void ImportSignatures(Package package, [NotNull] IDocument document);
        void VerifySignature([NotNull] IDocument document, [NotNull] byte[] signatureData, SignatureType signatureType);

        void AddDocumentSignature(
            [NotNull] IDocument document,
            [NotNull] Certificate certificate,
            SignatureType signatureType,
            [NotNull] byte[] signatureData);

        /// <summary>
        /// Takes two certificates, one for the user and one for the account, and both are required
        /// non-null.
        /// </summary>
        void SignDocument([NotNull] IDocument document, [NotNull] Certificate userCertificate, [NotNull] Certificate accountCertificate);
    }
}
