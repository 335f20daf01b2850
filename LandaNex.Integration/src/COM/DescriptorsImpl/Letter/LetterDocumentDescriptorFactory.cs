/*
 * Chooses which COM descriptor class wraps a service document descriptor, based on the interfaces
 * the source implements.
 */
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Letter
{
    internal static class LetterDocumentDescriptorFactory
    {
        /// <summary>
        /// Создает типизированный модельный дескриптор (или null, если не может создать) документа по сервисному дескриптору
        /// </summary>
        [CanBeNull]
        public static DocumentDescriptor Create([CanBeNull] IDocumentDescriptor sourceDocDescriptor)
        {
            // The checks run in order: letter documents first, then attachments, then the generic
            // fallback. A source that implements both the letter and the attachment interfaces
            // therefore becomes a letter descriptor.
            if(sourceDocDescriptor is LandaNex.Integration.Descriptors.Letter.ILetterDocumentDescriptor)
            {
                return LetterDocumentDescriptor.Create(sourceDocDescriptor as LandaNex.Integration.Descriptors.Letter.ILetterDocumentDescriptor);
            }
            if (sourceDocDescriptor is IAttachmentDocumentDescriptor)
            {
                return AttachmentDocumentDescriptor.Create(sourceDocDescriptor as IAttachmentDocumentDescriptor);
            }
            // A null argument fails both type tests and also ends up at this fallback.
            return DocumentDescriptor.Create(sourceDocDescriptor);
        }
    }
}
