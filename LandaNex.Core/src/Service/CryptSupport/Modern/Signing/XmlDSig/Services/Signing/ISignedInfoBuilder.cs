/*
 * Declares building the SignedInfo part of an XML signature from the content, one transform name
 * for SignedInfo itself, the transform names applied to the content, and the signer certificate.
 */
using System.Security.Cryptography.Xml;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Signing
{
    public interface ISignedInfoBuilder
    {
        [NotNull]
        SignedInfo Build(
            [NotNull] IDataWithSize contentToSign,
            [NotNull] string signedInfoTransformName,
            [NotNull] string[] contentToSignTransformNames,
            [NotNull] Certificate signerCertificate
        );
    }
}
