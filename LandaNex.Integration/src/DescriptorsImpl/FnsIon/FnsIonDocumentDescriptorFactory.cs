/*
 * Picks a type label for each ION document by testing its interfaces in order, with the first
 * match winning. Request and request-acknowledgement documents are also marked as XML, while
 * response and protocol documents use the shorter Create overload.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal class FnsIonDocumentDescriptorFactory : IDocumentDescriptorFactory
    {
        public IDocumentDescriptor Create(IDocument document)
        {
            if (document is IFnsIonRequestDocument)
                return DocumentDescriptor.Create(document, "request", ContentType.Xml);
            if (document is IFnsIonRequestAcknowledgementDocument)
                return DocumentDescriptor.Create(document, "requestAcknowledgement", ContentType.Xml);
            if (document is IFnsIonResponseDocument)
                return DocumentDescriptor.Create(document, "response");
            if (document is IFnsIonProtocolDocument)
                return DocumentDescriptor.Create(document, "protocol");

            // Unrecognised documents still get a descriptor labelled unknown, and so does a null
            // document, because `is` is false for null.
            return DocumentDescriptor.Create(document, "unknown");
        }
    }
}
