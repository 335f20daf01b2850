/*
 * Maps each document of a tax report circulation to the integration descriptor for its kind. The
 * is-checks run top to bottom and the first match wins. Most kinds get a plain DocumentDescriptor
 * with a fixed type name. Reports, delivery notifications and attachments go to their own
 * descriptor classes. The two provider protocol kinds are linked to a related document found in
 * the same circulation. Anything unmatched becomes "unknown".
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Fns
{
    internal class FnsDocumentDescriptorFactory : IDocumentDescriptorFactory
    {
        [CanBeNull]
        public IDocumentDescriptor Create(IDocument document)
        {
            // Order matters: a document type that matches more than one check gets only the
            // earliest matching branch.
            if(document is Report)
                return FnsReportDescriptor.Create((Report)document);
            if(document is DeliveryNotificationDocument)
                return FnsDeliveryNotificationDescriptor.Create((DeliveryNotificationDocument)document);
            if(document is ReportAttachmentDocument)
                return FnsReportAttachmentDescriptor.Create((ReportAttachmentDocument)document);
            // These receipts and results are always reported with content kind Xml, whatever
            // the document itself says.
            if(document is DateConfirmationDocument)
                return DocumentDescriptor.Create(document, "reportDateConfirmation", ContentType.Xml);
            if(document is AcceptanceResultPositiveDocument)
                return DocumentDescriptor.Create(document, "acceptanceResultPositive", ContentType.Xml);
            if(document is AcceptanceResultNegativeDocument)
                return DocumentDescriptor.Create(document, "acceptanceResultNegative", ContentType.Xml);
            if(document is ProcessingResultPositiveDocument)
                return DocumentDescriptor.Create(document, "processingResultPositive", ContentType.Xml);
            if(document is ProcessingResultNegativeDocument)
                return DocumentDescriptor.Create(document, "processingResultNegative", ContentType.Xml);
            // Error messages, error notifications, protocols and notifications keep the content
            // kind stored on the document itself, unlike the fixed Xml entries above.
            if(document is ErrorMessageDocument)
                return DocumentDescriptor.Create(document, "errorMessage", document.ContentType);
            if(document is ErrorNotificationDocument)
                return DocumentDescriptor.Create(document, "errorNotification", document.ContentType);
            // The protocol descriptor is built against the Report that DC.FindDocument locates in
            // the same circulation, not against the protocol's own parent.
            if(document is ProviderProtocol)
                return CheckDocumentResultDescriptor.CreateProviderProtocolDocumentDescriptor((IProviderProtocol)document, "providerProtocol", document.DC.FindDocument<Report>());
            // Confirmations are always cp866 text.
            if(document is Confirmation)
                return DocumentDescriptor.Create(document, "confirmation", ContentType.Plain866);
            if(document is Protocol)
                return DocumentDescriptor.Create(document, "protocol", document.ContentType);
            if(document is FnsGprNotification)
                return DocumentDescriptor.Create(document, "gprNotification", document.ContentType);
            if(document is WarrantDocument)
                return DocumentDescriptor.Create(document, "warrant", ContentType.Xml);
            // This type is named in full because its namespace is not among the imports.
            if(document is Core.Data.DocumentCirculations.Fns.AcceptanceResult2NdflProtocolDocument)
                return DocumentDescriptor.Create(document, "acceptanceResult2NdflProtocol", ContentType.Xml);
            if(document is AcceptanceResult2NdflRegistryDocument)
                return DocumentDescriptor.Create(document, "acceptanceResult2NdflRegistry", ContentType.Xml);
            // Same route as the provider protocol above, but paired with the circulation's
            // WarrantDocument. The document is cast to IProviderProtocol.
            if(document is WarrantProviderProtocolDocument)
                return CheckDocumentResultDescriptor.CreateProviderProtocolDocumentDescriptor((IProviderProtocol)document, "warrantProviderProtocol", document.DC.FindDocument<WarrantDocument>());
            // Fallback for any document no check matched; the content kind is left to this
            // two-argument overload.
            return DocumentDescriptor.Create(document, "unknown");
        }
    }
}
