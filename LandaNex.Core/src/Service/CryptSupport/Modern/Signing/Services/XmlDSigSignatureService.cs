/*
 * Signs and verifies XML documents with an enveloped XML-DSig signature placed inside the document
 * itself. Signing builds a Signature through the signature builder, appends it to the root element
 * and returns the whole document as SigningResultType.ContentWithSignature. Checking returns
 * unsigned content untouched. Otherwise it loads the single signature into SignedXml, extracts its
 * one certificate, checks the SignedInfo signature value and then the content hashes. Each helper
 * re-parses the content from IDataWithSize rather than sharing one XmlDocument.
 */
using System;
using System.Security.Cryptography.Xml;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Checking;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Signing;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class XmlDSigSignatureService : ISignatureService
    {
        public XmlDSigSignatureService([NotNull] IDataWithSizeConverter dataWithSizeConverter,
                                       [NotNull] ISignatureBuilder signatureBuilder,
                                       [NotNull] ISignatureTool signatureTool,
                                       [NotNull] ISignedInfoSignatureChecker signedInfoSignatureChecker,
                                       [NotNull] IContentHashChecker contentHashChecker)
        {
            this.dataWithSizeConverter = dataWithSizeConverter ?? throw new ArgumentNullException("dataWithSizeConverter");
            this.signatureBuilder = signatureBuilder ?? throw new ArgumentNullException("signatureBuilder");
            this.signatureTool = signatureTool ?? throw new ArgumentNullException("signatureTool");
            this.signedInfoSignatureChecker = signedInfoSignatureChecker ?? throw new ArgumentNullException("signedInfoSignatureChecker");
            this.contentHashChecker = contentHashChecker ?? throw new ArgumentNullException("contentHashChecker");
        }

        public SigningResult Sign(SigningData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (data.ContentToSign == null)
                throw new ArgumentException("Необходимо указать контент, который будет подписываться", "ContentToSign");
            if (data.SignerCertificate == null)
                throw new ArgumentException("Необходимо указать сертификат, которым будет подписываться контент", "SignerCertificate");

            // The standard enveloped-signature transform removes the enclosing Signature element
            // before digesting, which is what lets the signature be appended inside the document
            // it signs.
            var canonicalizationMethod = TransformName.XmlDsigC14NTransform;
            string[] transforms =
                {
                    TransformName.XmlDsigEnvelopedSignatureTransform,
                    TransformName.XmlDsigExcC14NTransform
                };
            var signature = signatureBuilder.Build(data.ContentToSign, canonicalizationMethod, transforms, data.SignerCertificate);
            return new SigningResult
                {
                    Type = SigningResultType.ContentWithSignature,
                    Content = GetContentWithSignature(data.ContentToSign, signature)
                };
        }

        public SignaturesCheckingResult CheckSignatures(SignaturesCheckingData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            // No separate Signature is required here, because the signature travels inside the XML
            // content.
            if (data.ContentToCheck == null)
                throw new ArgumentException("Необходимо указать контент, подпись которого будет проверяться", "ContentToCheck");
            var contentToCheckWithPotentialSignature = data.ContentToCheck;
            try
            {
                // Content without any signature element counts as a success with no certificates,
                // so unsigned XML passes through without an exception.
                if (!HasSignature(contentToCheckWithPotentialSignature))
                    return new SignaturesCheckingResult
                        {
                            ContentWithoutSignature = contentToCheckWithPotentialSignature
                        };
                var signedXml = CreateSignedXml(contentToCheckWithPotentialSignature);
                var singleCertificate = signatureTool.ExtractSingleCertificateFrom(signedXml);
                // The SignedInfo signature check comes before the content hash check, so a bad
                // signature value is reported before any digest mismatch.
                signedInfoSignatureChecker.Check(contentToCheckWithPotentialSignature, signedXml.SignedInfo, signedXml.SignatureValue, singleCertificate);
                contentHashChecker.Check(contentToCheckWithPotentialSignature, signedXml);
                return new SignaturesCheckingResult
                    {
                        ContentWithoutSignature = TryGetContentWithoutSignature(contentToCheckWithPotentialSignature),
                        Certificates = new[]
                            {
                                singleCertificate
                            }
                    };
            }
            catch (SignatureException signatureException)
            {
                return new SignaturesCheckingResult
                    {
                        ContentWithoutSignature = TryGetContentWithoutSignature(contentToCheckWithPotentialSignature),
                        Exception = signatureException
                    };
            }
            catch (Exception exception)
            {
                return new SignaturesCheckingResult
                    {
                        ContentWithoutSignature = TryGetContentWithoutSignature(contentToCheckWithPotentialSignature),
                        Exception = new SignatureException("Ошибка проверки подписи", exception)
                    };
            }
        }

        private IDataWithSize GetContentWithSignature(IDataWithSize contentToSign, Signature signature)
        {
            var withSignature = dataWithSizeConverter.ToXmlDocument(contentToSign);
            // Signature elements already present are removed first, so signing an already signed
            // document does not leave the old signature beside the new one.
            signatureTool.RemoveSignatureElementsFrom(withSignature);
            // ImportNode copies the signature XML into this document, which AppendChild requires
            // because it rejects nodes created by another XmlDocument.
            var signatureElement = withSignature.ImportNode(signature.GetXml(), true);
            // The signature becomes the last child of the root element, which the enveloped
            // transform used at build time accounts for.
            withSignature.DocumentElement.AppendChild(signatureElement);
            return dataWithSizeConverter.GetFrom(withSignature);
        }

        private bool HasSignature(IDataWithSize content)
        {
            var xmlDocument = dataWithSizeConverter.ToXmlDocument(content);
            return signatureTool.HasSignatureElements(xmlDocument);
        }

        /// <summary>
        /// SignedXml is given the whole document so that references inside the signature can
        /// resolve against it, and is then loaded from the single signature element.
        /// </summary>
        private SignedXml CreateSignedXml(IDataWithSize contentWithSignature)
        {
            var xmlDocument = dataWithSizeConverter.ToXmlDocument(contentWithSignature);
            var signedXml = new SignedXml(xmlDocument);
            signedXml.LoadXml(signatureTool.GetSingleSignatureElementFrom(xmlDocument));
            return signedXml;
        }

        /// <summary>
        /// This runs on both the success and the failure paths. The bare catch falls back to the
        /// unchanged input when parsing or removal fails, so the failure path does not throw from
        /// here.
        /// </summary>
        private IDataWithSize TryGetContentWithoutSignature(IDataWithSize contentWithSignature)
        {
            try
            {
                var xmlDocument = dataWithSizeConverter.ToXmlDocument(contentWithSignature);
                signatureTool.RemoveSignatureElementsFrom(xmlDocument);
                return dataWithSizeConverter.GetFrom(xmlDocument);
            }
            catch
            {
                return contentWithSignature;
            }
        }

        private readonly IDataWithSizeConverter dataWithSizeConverter;
        private readonly ISignatureBuilder signatureBuilder;
        private readonly ISignatureTool signatureTool;
        private readonly ISignedInfoSignatureChecker signedInfoSignatureChecker;
        private readonly IContentHashChecker contentHashChecker;
    }
}
