/*
 * Supplies certificates for statistics report documents. Encryption certificates come from the
 * injected getter for the dc, and decryption uses the certificate held on the account.
 * GetDecryptionCertificate reuses the cryptography-level method and wraps its result, so both
 * share the null checks on account and dc.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    public class StatReportDCEncryptionCertificatesProvider : IEncryptionCertificatesProvider
    {
        public StatReportDCEncryptionCertificatesProvider(
            [NotNull] IEncryptionCertificatesGetter encryptionCertificatesGetter)
        {
            this.encryptionCertificatesGetter = encryptionCertificatesGetter ?? throw new ArgumentNullException(nameof(encryptionCertificatesGetter));
        }

        public Certificate GetDecryptionCryptographyCertificate(IAccount account, IDC dc)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // The dc is only null-checked; the account's certificate is used whatever the dc.
            return account.Certificate;
        }

        public ICertificate[] GetEncryptionCertificates(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // The getter's array is passed through without changes.
            return encryptionCertificatesGetter.GetFor(dc);
        }

        public ICertificate GetDecryptionCertificate(IAccount account, IDC dc)
        {
            // Fully qualified because Certificate is aliased to the cryptography type in this
            // file.
            return new TelnoVik.GARLENOR.LandaNex.Core.Data.Certificate(GetDecryptionCryptographyCertificate(account, dc));
        }

        private readonly IEncryptionCertificatesGetter encryptionCertificatesGetter;
    }
}
