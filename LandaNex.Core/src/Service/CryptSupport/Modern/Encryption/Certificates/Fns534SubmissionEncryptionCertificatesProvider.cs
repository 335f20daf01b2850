/*
 * Supplies certificates for FNS submission documents, the same way as the FNS provider. Encryption
 * certificates are whatever the injected getter returns for the dc, and decryption uses the
 * account's own certificate. The non-obsolete GetDecryptionCertificate goes through the obsolete
 * method and wraps its cryptography certificate into a Data-layer certificate.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    public class Fns534SubmissionEncryptionCertificatesProvider : IEncryptionCertificatesProvider
    {
        public Fns534SubmissionEncryptionCertificatesProvider(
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

            // Only the account determines the decryption certificate; dc is validated and then
            // ignored.
            return account.Certificate;
        }

        public ICertificate[] GetEncryptionCertificates(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Returned unchanged from the getter.
            return encryptionCertificatesGetter.GetFor(dc);
        }

        public ICertificate GetDecryptionCertificate(IAccount account, IDC dc)
        {
            // The Data namespace is spelled out because Certificate is aliased to the cryptography
            // type.
            return new TelnoVik.GARLENOR.LandaNex.Core.Data.Certificate(GetDecryptionCryptographyCertificate(account, dc));
        }

        private readonly IEncryptionCertificatesGetter encryptionCertificatesGetter;
    }
}
