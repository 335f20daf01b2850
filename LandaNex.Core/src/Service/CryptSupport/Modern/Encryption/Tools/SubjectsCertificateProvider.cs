/*
 * Returns the certificate that the signing side would use for a document circulation. It selects
 * the signing-certificate provider for the dc and asks it for the certificate, so the encryption
 * code follows the same per-dc selection rules as signing.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Certificates;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    public class SubjectsCertificateProvider : ISubjectsCertificateProvider
    {
        public SubjectsCertificateProvider(
            [NotNull] ISigningCertificateProviderSelector signingCertificateProviderSelector)
        {
            this.signingCertificateProviderSelector = signingCertificateProviderSelector ?? throw new ArgumentNullException(nameof(signingCertificateProviderSelector));
        }

        public ICertificate GetFor(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // The selector decides which signing provider applies to this dc. Any error it raises
            // for an unsupported dc reaches the caller unchanged.
            var signingCertificateProvider = signingCertificateProviderSelector.SelectFor(dc);
            return signingCertificateProvider.GetCertificate(dc);
        }

        private readonly ISigningCertificateProviderSelector signingCertificateProviderSelector;
    }
}
