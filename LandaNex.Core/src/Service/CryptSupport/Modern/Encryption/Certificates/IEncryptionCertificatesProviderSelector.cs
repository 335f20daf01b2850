/*
 * Chooses the encryption certificates provider for a document circulation; the argument and the
 * result are annotated non-null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface IEncryptionCertificatesProviderSelector
    {
        [NotNull]
        IEncryptionCertificatesProvider SelectFor([NotNull] IDC dc);
    }
}
