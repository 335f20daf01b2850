/*
 * Chooses which signature service class handles a document and returns its Type for the caller to
 * resolve. Three overloads cover the document interface, a bare document type string and
 * LandaNexDocument. Each tests its conditions in a fixed order; the first match wins, and no match
 * throws ArgumentException. XML-DSig decisions rest on the private IsXmlDSig overloads, while most
 * LandaNexDocument categories come from the injected document type detector.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Detectors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class SignatureServiceTypeDetector : ISignatureServiceTypeDetector
    {
        public SignatureServiceTypeDetector([NotNull] IDocumentTypeDetector documentTypeDetector)
        {
            this.documentTypeDetector = documentTypeDetector ?? throw new ArgumentNullException("documentTypeDetector");
        }

        public Type DetectFor(IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            // A document without DC cannot be classified, because the fallback choices below
            // depend on DC.DCType.
            if (document.DC == null)
            {
                throw new ArgumentException($"Документ '{document.GetType().Name}' с идентификатором '{document.Id}' должен быть привязан к какому-либо ДО",
                                            "DC");
            }
            // The XML-DSig test runs before the DC type checks, so an SFR report document goes to
            // XmlDSigSignatureService even when its DC is Sfr.
            if (IsXmlDSig(document))
                return typeof(XmlDSigSignatureService);
            if (document.DC.DCType == DCType.Sfr)
                return typeof(CryptoApiDetachedSignatureServiceWithStreaming);
            // Any DC type other than Sfr and Fss falls to the byte-array detached service; an Fss
            // DC not matched by the XML-DSig test reaches the throw.
            if (document.DC.DCType != DCType.Fss)
                return typeof(CryptoApiDetachedSignatureService);
            throw new ArgumentException($"Не смогли найти подходящий сервис для работы с подписью документа '{document.GetType().Name}' с идентификатором '{document.Id}'");
        }

        [Obsolete("Выпилить вместе с PfrReportPackageFormat4Receiver ")]
        public Type DetectFor(string documentType)
        {
            if (documentType == null)
                throw new ArgumentNullException("documentType");
            // Only six exact, case-sensitive names map to XML-DSig; for example, "ReportV2" does
            // not equal "reportV2" and throws.
            if (IsXmlDSig(documentType))
                return typeof(XmlDSigSignatureService);
            throw new ArgumentException("Не смогли найти подходящий сервис для работы с подписью документа '" + documentType + "'");
        }

        public Type DetectFor(LandaNexDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            // A null Type throws, while the three placeholder types below get FakeSignatureService
            // instead of an error.
            if (document.Type == null)
                throw new ArgumentException($"У документа с идентификатором '{document.Id}' не указан тип", "Type");

            if (document.Type == DocumentType.Unknown)
                return typeof(FakeSignatureService);

            if (document.Type == DocumentType.Error)
                return typeof(FakeSignatureService);

            if (document.Type == DocumentType.ErrorNotification)
                return typeof(FakeSignatureService);

            if (document.Type == DocumentType.Signature)
                return typeof(CryptoApiDetachedSignatureService);

            // From here on, the first true check returns, so the order of detector calls decides
            // the result whenever more than one would match.
            if (documentTypeDetector.IsFns534ReportDocument(document))
                return typeof(CryptoApiDetachedSignatureServiceWithStreaming);

            if (documentTypeDetector.IsFns534IonDocument(document))
                return typeof(CryptoApiDetachedSignatureService);

            if (documentTypeDetector.IsFns534SubmissionDocument(document))
                return typeof(CryptoApiDetachedSignatureService);

            if (documentTypeDetector.IsStatDocument(document))
                return typeof(CryptoApiDetachedSignatureService);

            // FSS Report and Receipt are tested before the general FSS check, so they get the
            // attached-signature service even if IsFssDocument would also accept them.
            if (IsFssDocumentWithAttachedSignature(document))
                return typeof(FssAttachedSignatureService);

            if (documentTypeDetector.IsFssDocument(document))
                return typeof(CryptoApiDetachedSignatureService);

            if (documentTypeDetector.IsSfrReportDocument(document))
                return typeof(XmlDSigSignatureService);

            // PFR documents split by type: the six EDOK types use XML-DSig, and any other PFR type
            // uses the byte-array detached service.
            if (documentTypeDetector.IsPfrDocument(document))
            {
                if (IsXmlDSig(document))
                    return typeof(XmlDSigSignatureService);
                return typeof(CryptoApiDetachedSignatureService);
            }

            throw new ArgumentException($"Не смогли найти подходящий сервис для работы с подписью для документа '{document.Type}' с идентификатором '{document.Id}'");
        }

        private bool IsXmlDSig(IDocument document)
        {
            // For PFR bunch documents the bunch type alone decides, and the method returns before
            // the SFR checks.
            var pfrBunchDocument = document as IPFRBunchDocument;
            if (pfrBunchDocument != null)
                return PfrBunchTypeSendMethods.EdokBunchTypes.Contains(pfrBunchDocument.PfrBunchType);
            // SFR report documents and SFR package description documents always count as XML-DSig.
            if ((document is ISfrReportDocument) || (document is ISfrReportPackageDescriptionDocument))
                return true;
            return false;
        }

        private bool IsXmlDSig(string documentType)
        {
            return documentType == "reportV2" ||
                   documentType == "reportAcknowledgementV2" ||
                   documentType == "protocolCheck" ||
                   documentType == "protocolRefinementNotice" ||
                   documentType == "protocolRefinementNoticeReceipt" ||
                   documentType == "declineNotice";
        }

        private bool IsXmlDSig(LandaNexDocument document)
        {
            string type = document.Type;
            return type == DocumentType.PfrReport.EDOK.Report ||
                   type == DocumentType.PfrReport.EDOK.ReportAcknowledgement ||
                   type == DocumentType.PfrReport.EDOK.ProtocolCheck ||
                   type == DocumentType.PfrReport.EDOK.ProtocolRefinementNotice ||
                   type == DocumentType.PfrReport.EDOK.ProtocolRefinementNoticeReceipt ||
                   type == DocumentType.PfrReport.EDOK.DeclineNotice;
        }

        /// <summary>
        /// Only these two FSS types are routed to the attached-signature service; other FSS
        /// documents fall through to the detached one.
        /// </summary>
        private bool IsFssDocumentWithAttachedSignature(LandaNexDocument document)
        {
            return document.Type == DocumentType.Fss.Report ||
                   document.Type == DocumentType.Fss.Receipt;
        }

        private readonly IDocumentTypeDetector documentTypeDetector;
    }
}
