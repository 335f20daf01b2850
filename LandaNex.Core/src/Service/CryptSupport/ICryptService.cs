/*
 * Declares encryption, decryption, detached and attached signing, and signature verification, each
 * chosen by a LandaNexCryptographyType. Every operation has two overloads, one over a byte array
 * and one over IData, and encryption is also split into single-recipient and multiple-recipient
 * forms. Results are sized data or certificate arrays, and all are annotated non-null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public interface ICryptService
    {
        /// <summary>
        /// In the encryption overloads, informationToLog is the only parameter allowed to be null.
        /// </summary>
        [NotNull]
        IDataWithSize Encrypt(LandaNexCryptographyType cryptographyType, [NotNull] byte[] content, [NotNull] Certificate recipientsCertificate, [CanBeNull] string informationToLog);

        [NotNull]
        IDataWithSize Encrypt(LandaNexCryptographyType cryptographyType, [NotNull] IData content, [NotNull] Certificate recipientsCertificate, [CanBeNull] string informationToLog);

        [NotNull]
        IDataWithSize Encrypt(LandaNexCryptographyType cryptographyType, [NotNull] byte[] content, [NotNull] Certificate[] recipientsCertificates, [CanBeNull] string informationToLog);

        [NotNull]
        IDataWithSize Encrypt(LandaNexCryptographyType cryptographyType, [NotNull] IData content, [NotNull] Certificate[] recipientsCertificates, [CanBeNull] string informationToLog);

        [NotNull]
        IDataWithSize Decrypt(LandaNexCryptographyType cryptographyType, [NotNull] byte[] content, [NotNull] Certificate recipientsCertificate);

        [NotNull]
        IDataWithSize Decrypt(LandaNexCryptographyType cryptographyType, [NotNull] IData content, [NotNull] Certificate recipientsCertificate);

        [NotNull]
        IDataWithSize SignData(LandaNexCryptographyType cryptographyType, [NotNull] byte[] content, [NotNull] Certificate signerCertificate);

        [NotNull]
        IDataWithSize SignData(LandaNexCryptographyType cryptographyType, [NotNull] IData content, [NotNull] Certificate signerCertificate);

        /// <summary>
        /// Detached verification takes the content and the signatures as separate arguments and
        /// returns certificates rather than a flag.
        /// </summary>
        [NotNull]
        Certificate[] VerifySignatures(LandaNexCryptographyType cryptographyType, [NotNull] byte[] content, [NotNull] IData signatures);

        [NotNull]
        Certificate[] VerifySignatures(LandaNexCryptographyType cryptographyType, [NotNull] IData content, [NotNull] IData signatures);

        [NotNull]
        IDataWithSize GetAttachedSignature(LandaNexCryptographyType cryptographyType, [NotNull] byte[] content, [NotNull] Certificate signerCertificate);

        [NotNull]
        IDataWithSize GetAttachedSignature(LandaNexCryptographyType cryptographyType, [NotNull] IData content, [NotNull] Certificate signerCertificate);

        /// <summary>
        /// Attached verification takes only the content, unlike VerifySignatures, which also needs
        /// the signatures.
        /// </summary>
        [NotNull]
        Certificate[] VerifyAttachedSignature(LandaNexCryptographyType cryptographyType, [NotNull] byte[] content);

        [NotNull]
        Certificate[] VerifyAttachedSignature(LandaNexCryptographyType cryptographyType, [NotNull] IData content);
    }
}
