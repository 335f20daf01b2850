/*
 * Returns the certificates used to encrypt for a document circulation, as a non-null array.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface IEncryptionCertificatesGetter
    {
        [NotNull]
        ICertificate[] GetFor([NotNull] IDC dc);
    }
}
