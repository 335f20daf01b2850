/*
 * Checks a raw signature value over a SignedInfo for content with its signature, using the
 * signer's certificate; every argument is annotated non-null.
 */
using System.Security.Cryptography.Xml;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Checking
{
    public interface ISignedInfoSignatureChecker
    {
        void Check([NotNull] IDataWithSize contentWithSignature, [NotNull] SignedInfo signedInfo, [NotNull] byte[] signatureValue, [NotNull] Certificate signerCertificate);
    }
}
