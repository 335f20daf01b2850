/*
 * Produces the canonical bytes of a SignedInfo element, which are what gets signed and verified.
 * Canonicalize parses the main document and copies namespace attributes from its root into the
 * SignedInfo XML. It then places that element alone in a fresh document and runs the
 * CanonicalizationMethod transform on it. SignedInfoSignatureValueCalculator and SignedInfoChecker
 * both call it, so signing and checking produce identical bytes only when given the same document.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Common
{
    using System;
    using System.Security.Cryptography.Xml;
    using System.Xml;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.CopyPasting.CryptographyXml;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters;

    public class SignedInfoCanonicalizer : ISignedInfoCanonicalizer
    {
        public SignedInfoCanonicalizer([NotNull] IDataWithSizeConverter dataWithSizeConverter, [NotNull] IXmlTool xmlTool, [NotNull] ITransformFacadeFactory transformFacadeFactory)
        {
            this.dataWithSizeConverter = dataWithSizeConverter ?? throw new ArgumentNullException(nameof(dataWithSizeConverter));
            this.xmlTool = xmlTool ?? throw new ArgumentNullException(nameof(xmlTool));
            this.transformFacadeFactory = transformFacadeFactory ?? throw new ArgumentNullException(nameof(transformFacadeFactory));
        }

        public IDataWithSize Canonicalize(IDataWithSize mainContent, SignedInfo signedInfo)
        {
            if(mainContent == null)
                throw new ArgumentNullException(nameof(mainContent));
            if(signedInfo == null)
                throw new ArgumentNullException(nameof(signedInfo));
            // A missing or blank method is rejected up front because it names the transform
            // applied at the end. The exception is ArgumentException, not SignatureException.
            if(string.IsNullOrWhiteSpace(signedInfo.CanonicalizationMethod))
                throw new ArgumentException("В SignedInfo отсутствует элемент CanonicalizationMethod, определяющий метод канонизации", nameof(SignedInfo.CanonicalizationMethod));
            var xmlDocument = dataWithSizeConverter.ToXmlDocument(mainContent);
            var xmlElement = signedInfo.GetXml();

            // SignedInfo is canonicalized outside its document, so the namespace attributes
            // xmlTool takes from the root are added to the element explicitly. Without them, names
            // it would inherit in place could be unbound and the canonical output could differ.
            var inheritableNameSpaces = xmlTool.GetPropagatedAttributes(xmlDocument.DocumentElement);
            xmlTool.AddNamespaces(xmlElement, inheritableNameSpaces);

            var result = dataWithSizeConverter.GetFrom(ToXmlDocument(xmlElement));
            return transformFacadeFactory.Create(signedInfo.CanonicalizationMethod).Transform(result);
        }

        /// <summary>
        /// ImportNode is required because the element belongs to another document.
        /// PreserveWhitespace keeps its whitespace nodes in the new document, so they reach the
        /// canonicalization transform unchanged.
        /// </summary>
        private XmlDocument ToXmlDocument(XmlElement signedInfo)
        {
            var resultDocument = new XmlDocument {PreserveWhitespace = true};
            var importNode = resultDocument.ImportNode(signedInfo, true);
            resultDocument.AppendChild(importNode);
            return resultDocument;
        }

        private readonly IDataWithSizeConverter dataWithSizeConverter;
        private readonly IXmlTool xmlTool;
        private readonly ITransformFacadeFactory transformFacadeFactory;
    }
}
