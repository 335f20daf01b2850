/*
 * Supplies certificates for FNS documents. Encryption certificates come from the injected getter
 * for the given dc, while decryption uses the certificate stored on the account itself.
 * GetDecryptionCertificate wraps the result of the obsolete method into the Data-layer
 * certificate, so both decryption entry points share the same null checks.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    public class Fns534EncryptionCertificatesProvider : IEncryptionCertificatesProvider
    {
        public Fns534EncryptionCertificatesProvider(
            [NotNull] IEncryptionCertificatesGetter encryptionCertificatesGetter)
        {
            this.encryptionCertificatesGetter = encryptionCertificatesGetter ?? throw new ArgumentNullException(nameof(encryptionCertificatesGetter));
        }

        [Obsolete("Use " + nameof(GetDecryptionCertificate))]
        public Certificate GetDecryptionCryptographyCertificate(IAccount account, IDC dc)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // dc is checked but not otherwise used: decryption depends only on the account.
            return account.Certificate;
        }

        public ICertificate[] GetEncryptionCertificates(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // The getter's array is returned as is, with no filtering or conversion.
            return encryptionCertificatesGetter.GetFor(dc);
        }

        public ICertificate GetDecryptionCertificate(IAccount account, IDC dc)
        {
            // Fully qualified because the Certificate alias in this file names the cryptography
            // type, not the Data type.
            return new TelnoVik.GARLENOR.LandaNex.Core.Data.Certificate(GetDecryptionCryptographyCertificate(account, dc));
        }

        private readonly IEncryptionCertificatesGetter encryptionCertificatesGetter;
    }
}
