/*
 * Checks content that carries a signature against a parsed SignedXml and returns nothing.
 */
using System.Security.Cryptography.Xml;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Checking
{
    public interface IContentHashChecker
    {
        void Check([NotNull] IDataWithSize contentWithSignature, [NotNull] SignedXml signedXml);
    }
}
