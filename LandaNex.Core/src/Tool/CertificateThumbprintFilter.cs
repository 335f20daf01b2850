/*
 * Certificate filter that accepts a certificate when its GetThumbprint value equals the given
 * thumbprint by exact, case-sensitive string comparison; the store's GetByThumbprint relies on it.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    internal class CertificateThumbprintFilter : ICertificateFilter
    {
        public CertificateThumbprintFilter([NotNull] string thumbprint)
        {
            this.thumbprint = thumbprint;
        }

        public bool Accept(Cryptography.Certificate certificate)
        {
            return certificate.GetThumbprint() == thumbprint;
        }

        private readonly string thumbprint;
    }
}
