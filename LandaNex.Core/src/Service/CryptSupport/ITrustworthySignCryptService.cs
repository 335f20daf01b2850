/*
 * Declares the signing half of ICryptService: detached SignData and GetAttachedSignature, each
 * over a byte array or IData, with results annotated non-null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public interface ITrustworthySignCryptService
    {
        /// <summary>
        /// The parameter here is named signCertificate, not signerCertificate as in ICryptService;
        /// this matters to callers that use named arguments.
        /// </summary>
        [NotNull]
        IDataWithSize SignData(LandaNexCryptographyType cryptographyType, [NotNull] byte[] content, [NotNull] Certificate signCertificate);

        [NotNull]
        IDataWithSize SignData(LandaNexCryptographyType cryptographyType, [NotNull] IData content, [NotNull] Certificate signCertificate);

        [NotNull]
        IDataWithSize GetAttachedSignature(LandaNexCryptographyType cryptographyType, [NotNull] byte[] content, [NotNull] Certificate signCertificate);

        [NotNull]
        IDataWithSize GetAttachedSignature(LandaNexCryptographyType cryptographyType, [NotNull] IData content, [NotNull] Certificate signCertificate);
    }
}
