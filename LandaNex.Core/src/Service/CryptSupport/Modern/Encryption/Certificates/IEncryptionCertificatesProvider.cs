/*
 * Supplies certificates for encrypting to a circulation and the certificate for decrypting as a
 * given account; all results are annotated non-null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface IEncryptionCertificatesProvider
    {
        /// <summary>
        /// The obsolete member returns the older certificate type.
        /// </summary>
        [NotNull]
        [Obsolete("Use GetDecryptionCertificate")]
        Cryptography.Certificate GetDecryptionCryptographyCertificate([NotNull] IAccount account, [NotNull] IDC dc);

        /// <summary>
        /// Encryption certificates depend only on the circulation, while decryption also needs the
        /// account.
        /// </summary>
        [NotNull]
        ICertificate[] GetEncryptionCertificates([NotNull] IDC dc);

        [NotNull]
        ICertificate GetDecryptionCertificate([NotNull] IAccount account, [NotNull] IDC dc);
    }
}
