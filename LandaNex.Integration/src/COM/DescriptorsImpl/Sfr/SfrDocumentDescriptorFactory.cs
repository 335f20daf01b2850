/*
 * Maps an SFR-side document descriptor to its COM class, falling back to the plain
 * DocumentDescriptor.
 */
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Sfr;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Sfr
{
    internal static class SfrDocumentDescriptorFactory
    {
        public static DocumentDescriptor Create(IDocumentDescriptor sourceDocument)
        {
            // The report interface is tried before the check-result one, so a source implementing
            // both becomes an SfrReportDocumentDescriptor. A null source makes both casts null and
            // reaches DocumentDescriptor.Create.
            var sfrReportDocumentDescriptor = sourceDocument as TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Sfr.ISfrReportDocumentDescriptor;
            if (sfrReportDocumentDescriptor != null)
            {
                return SfrReportDocumentDescriptor.Create(sfrReportDocumentDescriptor);
            }

            var checkDocumentResultDescriptorDescriptor = sourceDocument as ICheckDocumentResultDescriptor;
            if (checkDocumentResultDescriptorDescriptor != null)
            {
                return CheckDocumentResultDescriptor.Create(checkDocumentResultDescriptorDescriptor);
            }

            return DocumentDescriptor.Create(sourceDocument);
        }
    }
}
