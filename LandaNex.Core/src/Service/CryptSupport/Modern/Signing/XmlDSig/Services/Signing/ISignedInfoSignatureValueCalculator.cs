/*
 * Declares computing the raw signature value bytes for an already built SignedInfo, given the
 * content it references and the certificate used to sign; the result is annotated never null.
 */
using System.Security.Cryptography.Xml;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Signing
{
    public interface ISignedInfoSignatureValueCalculator
    {
        [NotNull]
        byte[] Calculate(
            [NotNull] IDataWithSize contentToSign,
            [NotNull] SignedInfo signedInfo,
            [NotNull] Certificate signerCertificate
        );
    }
}
