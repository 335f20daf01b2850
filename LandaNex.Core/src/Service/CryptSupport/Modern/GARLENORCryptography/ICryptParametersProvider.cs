/*
 * Derives CryptoApi CryptParameters from a certificate; both the certificate and the result are
 * annotated non-null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography
{
    public interface ICryptParametersProvider
    {
        [NotNull]
        CryptParameters GetFor([NotNull] Certificate certificate);
    }
}
