/*
 * Chooses the descriptor type for a letter document by its runtime type: letter documents get a
 * letter descriptor, attachments get one tagged "attachment", and everything else gets a generic
 * descriptor tagged "unknown".
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Letter
{
    internal class LetterDocumentDescriptorFactory : IDocumentDescriptorFactory
    {
        public IDocumentDescriptor Create(IDocument document)
        {
            // The letter check runs first, so an object that is both an ILetterDocument and a
            // LetterAttachmentDocument gets the letter descriptor.
            var letterDocument = document as ILetterDocument;
            if (letterDocument != null)
                return LetterDocumentDescriptor.Create(letterDocument);
            var attachmentDocument = document as LetterAttachmentDocument;
            if (attachmentDocument != null)
                return AttachmentDocumentDescriptor.Create(attachmentDocument, "attachment");
            // As in the other factories, any other document gets a generic descriptor.
            return DocumentDescriptor.Create(document, "unknown");
        }
    }
}
