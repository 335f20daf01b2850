/*
 * Builds CryptoApi crypt objects from the same CryptParameters in three forms: plain, stream and
 * raw-sign. Only the stream form lacks the NotNull annotation on its result.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography
{
    public interface ICryptographyServiceFactory
    {
        [NotNull]
        ICrypt CreateCryptoApiCryptFor([NotNull] CryptParameters cryptParameters);
        IStreamCrypt CreateCryptoApiStreamCryptFor([NotNull] CryptParameters cryptParameters);
        [NotNull] IRawSignCrypt CreateCryptoApiRawSignCryptFor([NotNull] CryptParameters cryptParameters);
    }
}
