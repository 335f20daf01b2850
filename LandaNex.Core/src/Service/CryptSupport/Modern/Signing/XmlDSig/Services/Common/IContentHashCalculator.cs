/*
 * Hashes sized content after applying the named transforms under the given CryptParameters, and
 * returns non-null bytes.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Common
{
    public interface IContentHashCalculator
    {
        [NotNull]
        byte[] Calculate([NotNull] IDataWithSize content, [NotNull] string[] contentTransformNames, [NotNull] CryptParameters cryptParameters);
    }
}
