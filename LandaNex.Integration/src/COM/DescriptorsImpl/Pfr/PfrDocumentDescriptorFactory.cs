/*
 * Maps a PFR document descriptor to its COM class by testing the runtime interface.
 */
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Pfr
{
    internal static class PfrDocumentDescriptorFactory
    {
        /// <summary>
        /// The checks run in order and the first match wins, so a source implementing, say, both
        /// the bunch and the attachment interfaces becomes a PfrBunchDocumentDescriptor. The is
        /// operator is false for null, so a null source reaches DocumentDescriptor.Create.
        /// </summary>
        public static DocumentDescriptor Create(IDocumentDescriptor source)
        {
            if (source is IPfrBunchDocumentDescriptor)
            {
                return PfrBunchDocumentDescriptor.Create((IPfrBunchDocumentDescriptor)source);
            }
            if (source is IPfrCheckDocumentResultDescriptor)
            {
                return PfrCheckDocumentResultDescriptor.Create((IPfrCheckDocumentResultDescriptor)source);
            }
            if (source is IPfrReportAckDocumentDescriptor)
            {
                return PfrReportAckDocumentDescriptor.Create((IPfrReportAckDocumentDescriptor)source);
            }
            if(source is IPfrReportProtocolDocumentDescriptor)
            {
                return PfrReportProtocolDocumentDescriptor.Create((IPfrReportProtocolDocumentDescriptor)source);
            }
            if(source is IAttachmentDocumentDescriptor)
            {
                return AttachmentDocumentDescriptor.Create((IAttachmentDocumentDescriptor)source);
            }
            return DocumentDescriptor.Create(source);
        }
    }
}
