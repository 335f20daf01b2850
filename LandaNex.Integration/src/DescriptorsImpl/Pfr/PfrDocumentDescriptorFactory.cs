/*
 * Maps each pension fund report document to its descriptor. The checks run in order and the first
 * match wins. Acknowledgements, protocols, check results and attachments get dedicated descriptor
 * classes. Several protocol-like documents share PfrReportProtocolDocumentDescriptor under
 * different type names. Unmatched documents become "unknown".
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Pfr
{
    internal class PfrDocumentDescriptorFactory : IDocumentDescriptorFactory
    {
        [CanBeNull]
        public IDocumentDescriptor Create(IDocument document)
        {
            if(document is IPFRBunchDocument)
                return PfrBunchDocumentDescriptor.Create((IPFRBunchDocument)document);
            if(document is IPFRReportAcknowledgementDocument)
                return PfrReportAckDocumentDescriptor.Create((IPFRReportAcknowledgementDocument)document);
            // The as-casts below do the same job as the is-checks above; a null result simply
            // moves on to the next candidate.
            var ackV2 = document as PFRReportAcknowledgementDocumentV2;
            if(ackV2 != null)
                return DocumentDescriptor.Create(ackV2, "reportAcknowledgementV2");
            var protocolDocument = document as PFRReportProtocolDocument;
            if(protocolDocument != null)
                return PfrReportProtocolDocumentDescriptor.Create(protocolDocument, "reportProtocol");
            if(document is ICheckDocument)
                return PfrCheckDocumentResultDescriptor.Create((ICheckDocument)document);
            // Both attachment branches check one interface but pass the document on as
            // IAttachmentDocument.
            if(document is IPFRAttachmentDocument)
                return AttachmentDocumentDescriptor.Create((IAttachmentDocument)document, "attachment");
            if(document is IPFRReportProtocolAppendixDocument)
                return AttachmentDocumentDescriptor.Create((IAttachmentDocument)document, "reportProtocolAppendix");
            // Report description documents get no descriptor; the null is removed by the filter in
            // PfrReportDCDescriptor, so they never appear in its document list.
            if(document is IPFRReportDescriptionDocument)
                return null;
            var protocolCheck = document as PFRReportProtocolCheckDocument;
            if(protocolCheck != null)
                return PfrReportProtocolDocumentDescriptor.Create(protocolCheck, "protocolCheck");
            var protocolRefinementNotice = document as PFRReportProtocolRefinementNoticeDocument;
            if(protocolRefinementNotice != null)
                return PfrReportProtocolDocumentDescriptor.Create(protocolRefinementNotice, "protocolRefinementNotice");
            var protocolRefinementNoticeReceiptDocument = document as PFRReportProtocolRefinementNoticeReceiptDocument;
            if(protocolRefinementNoticeReceiptDocument != null)
                return DocumentDescriptor.Create(protocolRefinementNoticeReceiptDocument, "protocolRefinementNoticeReceipt");
            var declineNotice = document as PFRReportDeclineNoticeDocument;
            if(declineNotice != null)
                return PfrReportProtocolDocumentDescriptor.Create(declineNotice, "declineNotice");
            // Fallback for any document none of the branches above recognised.
            return DocumentDescriptor.Create(document, "unknown");
        }
    }
}
