/*
 * GetDecryptionCertificate wraps the account certificate returned by
 * GetDecryptionCryptographyCertificate in the data-layer certificate type, while encryption
 * requests fail outright.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    /// <summary>
    /// Provider for Fss exchanges. Only decryption is offered here, and it always uses the
    /// account's own certificate.
    /// </summary>
    public class FssEncryptionCertificatesProvider : IEncryptionCertificatesProvider
    {
        public Certificate GetDecryptionCryptographyCertificate(IAccount account, IDC dc)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            // The exchange must be non-null even though it has no effect on the returned
            // certificate.
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            return account.Certificate;
        }

        public ICertificate[] GetEncryptionCertificates(IDC dc)
        {
            // Any attempt to encrypt for an Fss exchange ends here.
            throw new NotSupportedException();
        }

        public ICertificate GetDecryptionCertificate(IAccount account, IDC dc)
        {
            // Going through the other method keeps its null checks for both arguments.
            return new TelnoVik.GARLENOR.LandaNex.Core.Data.Certificate(GetDecryptionCryptographyCertificate(account, dc));
        }
    }
}
