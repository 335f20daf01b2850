/*
 * Declares the seven document types of a report circulation with their content encodings. Report
 * and confirmation use Plain866; comment, protocol, protocol confirmation and final inspection
 * protocol use Plain1251; the provider protocol uses Xml.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Report
{
    public class ReportDocumentTypes : DocumentTypes
    {
        public ReportDocumentTypes(DCType dcType)
        {
            
            Report = new DocumentType(dcType, "report", DocumentContentTypes.Plain866, false);
            Comment = new DocumentType(dcType, "comment", DocumentContentTypes.Plain1251, false);
            // The two confirmations are the only entries here built with the last flag set to
            // true.
            Confirmation = new DocumentType(dcType, "confirmation", DocumentContentTypes.Plain866, true);
            Protocol = new DocumentType(dcType, "protocol", DocumentContentTypes.Plain1251, false);
            ProtocolConfirmation = new DocumentType(dcType, "protocolConfirmation", DocumentContentTypes.Plain1251, true);
            ProviderProtocol = new DocumentType(dcType, "providerProtocol", DocumentContentTypes.Xml, false);
            // Built as NotShownDocumentType while the field stays typed DocumentType, so callers
            // reach it as an ordinary document type.
            FinalInspectionProtocol = new NotShownDocumentType(dcType, "finalInspectionProtocol", DocumentContentTypes.Plain1251, false);
        }

        public readonly DocumentType Report;
        public readonly DocumentType Comment;
        public readonly DocumentType Confirmation;
        public readonly DocumentType Protocol;
        public readonly DocumentType ProtocolConfirmation;
        public readonly DocumentType ProviderProtocol;
        public readonly DocumentType FinalInspectionProtocol;
    }
}
