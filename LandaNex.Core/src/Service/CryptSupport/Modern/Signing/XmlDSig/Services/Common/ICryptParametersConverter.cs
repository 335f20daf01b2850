using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.CopyPasting.CryptoProSharpeiXml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Common
{
    /// <summary>
    ///     note опасные константы-имена от которых зависит тип ключа и устройства
    /// </summary>
    public interface ICryptParametersConverter
    {
        /// <summary>
        ///     XmlDsigGost3410UrlObsolete или XmlDsigGost3410Url
        /// </summary>
        [NotNull]
        string GetSignatureMethodAlgorithm([NotNull] CryptParameters cryptParameters);

        /// <summary>
        /// Reverse mapping from a signature method URI to crypt parameters.
        /// </summary>
        [NotNull]
        CryptParameters GetForSignatureMethodAlgorithm([NotNull] string name);

        /// <summary>
        ///     XmlDsigGost3411UrlObsolete или XmlDsigGost3411Url
        /// </summary>
        [NotNull]
        string GetDigestMethodAlgorithm([NotNull] CryptParameters cryptParameters);

        /// <summary>
        /// Reverse mapping from a digest method URI to crypt parameters.
        /// </summary>
        [NotNull]
        CryptParameters GetForDigestMethodAlgorithm([NotNull] string name);
    }
}
