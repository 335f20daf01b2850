/*
 * Converts a source document into the COM DocumentDescriptor by passing it straight to
 * DocumentDescriptor.Create, with no type-specific handling.
 */
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.FnsIon
{
    internal static class FnsIonDocumentDescriptorFactory
    {
        public static DocumentDescriptor Create(IDocumentDescriptor source)
        {
            return DocumentDescriptor.Create(source);
        }
    }
}
