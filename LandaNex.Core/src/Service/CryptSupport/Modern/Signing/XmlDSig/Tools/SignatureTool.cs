/*
 * Helpers for XML digital signatures. They find, count and remove ds:Signature elements in a
 * document, and they pull the single signing certificate and the single Reference out of a
 * SignedXml. Signature elements are matched by the local name Signature in the XML-DSig namespace
 * at any depth, not only under the root. Each extractor demands exactly one item at every level
 * and throws SignatureException otherwise, so a document with two signatures, two KeyInfo clauses
 * or two certificates is rejected instead of being resolved by picking one.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions;
using SignatureException = TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions.SignatureException;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Tools
{
    public class SignatureTool : ISignatureTool
    {
        public bool HasSignatureElements(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
                throw new ArgumentNullException(nameof(xmlDocument));

            // Returns true when at least one Signature element exists anywhere in the document.
            return GetSignatureNodes(xmlDocument).Count > 0;
        }

        public XmlElement GetSingleSignatureElementFrom(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
                throw new ArgumentNullException(nameof(xmlDocument));

            var signatureNodes = GetSignatureNodes(xmlDocument);

            // Both zero and two or more throw. For example, a Signature nested inside another
            // Signature counts as two.
            if (signatureNodes.Count != 1)
                throw new SignatureException("Количество подписей документа не равно единице");

            var signatureElement = signatureNodes[0] as XmlElement;
            if (signatureElement == null)
                throw new SignatureException("Подпись документа не является элементом XML");

            return signatureElement;
        }

        public Certificate ExtractSingleCertificateFrom(SignedXml signedXml)
        {
            if (signedXml == null)
                throw new ArgumentNullException(nameof(signedXml));

            // A missing KeyInfo raises ArgumentException, while every count check below raises
            // SignatureException.
            if (signedXml.KeyInfo == null)
                throw new ArgumentException($"В подписи документа отсутствует элемент KeyInfo", nameof(signedXml.KeyInfo));

            // Exactly one KeyInfo clause is required, so a KeyName placed next to the X509Data
            // already fails here.
            if (signedXml.KeyInfo.Count != 1)
                throw new SignatureException("Количество элементов KeyInfo в подписи документа не равно единице");

            var x509Data = signedXml.KeyInfo.OfType<KeyInfoX509Data>().FirstOrDefault();
            if (x509Data == null)
                throw new SignatureException("В элементе KeyInfo отсутствует элемент X509Data");

            // Exactly one certificate is required, so a chain sent as several certificates is
            // refused.
            if (x509Data.Certificates.Count != 1)
                throw new SignatureException("Количество сертификатов, указанных в подписи документа не равно единице");

            var x509Certificate = x509Data.Certificates[0] as X509Certificate;
            if (x509Certificate == null)
                throw new SignatureException("Сертификат в подписи не является сертификатом по стандарту X.509");

            // Rebuilds the certificate from its raw DER bytes as the library's Certificate type.
            return new Certificate(x509Certificate.GetRawCertData());
        }

        public Reference GetSingleReferenceFrom(SignedXml signedXml)
        {
            if (signedXml == null)
                throw new ArgumentNullException(nameof(signedXml));

            if (signedXml.SignedInfo == null)
                throw new ArgumentException($"В подписи документа отсутствует элемент SignedInfo", nameof(signedXml.SignedInfo));

            var xmlSignatureReferences = signedXml.SignedInfo.References;
            if (xmlSignatureReferences == null)
                throw new SignatureException("В подписи документа отсутствуют элементы Reference");

            // Exactly one Reference is required, so a signature that covers several parts of the
            // document is refused.
            if (xmlSignatureReferences.Count != 1)
                throw new SignatureException("Количество элементов Reference в подписи документа не равно единице");

            var xmlSignatureReference = xmlSignatureReferences[0] as Reference;
            if (xmlSignatureReference == null)
                throw new SignatureException("Объект, полученный из элемента Reference не является объектом типа Reference");

            return xmlSignatureReference;
        }

        public bool RemoveSignatureElementsFrom(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
                throw new ArgumentNullException(nameof(xmlDocument));

            var signatureNodes = GetSignatureNodes(xmlDocument);
            if (signatureNodes.Count == 0)
                return false;

            // The nodes are copied to an array first because the list from GetElementsByTagName is
            // live and would shift as nodes are removed.
            foreach (var node in signatureNodes.Cast<XmlNode>().ToArray())
            {
                // A node without a parent is skipped.
                node.ParentNode?.RemoveChild(node);
            }

            return true;
        }

        private XmlNodeList GetSignatureNodes(XmlDocument xmlDocument)
        {
            // The match is namespace-qualified, so a Signature element in any other namespace, or
            // in none, is not counted.
            return xmlDocument.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#");
        }
    }
}
