/*
 * Declares the step that turns content to sign, a SignedInfo transform name, the content transform
 * names and a signer certificate into a complete XML digital signature object, annotated never
 * null.
 */
using System.Security.Cryptography.Xml;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Signing
{
    public interface ISignatureBuilder
    {
        [NotNull]
        Signature Build(
            [NotNull] IDataWithSize contentToSign,
            [NotNull] string signedInfoTransformName,
            [NotNull] string[] contentToSignTransformNames,
            [NotNull] Certificate signerCertificate
        );
    }
}
