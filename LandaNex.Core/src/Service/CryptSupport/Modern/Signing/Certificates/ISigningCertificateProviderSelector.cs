/*
 * Chooses the signing certificate provider for a document circulation; the argument and the result
 * are annotated non-null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Certificates
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface ISigningCertificateProviderSelector
    {
        [NotNull]
        ISigningCertificateProvider SelectFor([NotNull] IDC dc);
    }
}
