/*
 * Declares helpers for Signature elements in XML: detecting and removing them in a document, and
 * taking the single Signature element, single Reference or single certificate from a document or a
 * SignedXml.
 */
using System.Security.Cryptography.Xml;
using System.Xml;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Tools
{
    public interface ISignatureTool
    {
        bool HasSignatureElements([NotNull] XmlDocument xmlDocument);

        [NotNull]
        XmlElement GetSingleSignatureElementFrom([NotNull] XmlDocument xmlDocument);

        [NotNull]
        Reference GetSingleReferenceFrom([NotNull] SignedXml signedXml);

        [NotNull]
        Certificate ExtractSingleCertificateFrom([NotNull] SignedXml signedXml);

        bool RemoveSignatureElementsFrom([NotNull] XmlDocument xmlDocument);
    }
}
