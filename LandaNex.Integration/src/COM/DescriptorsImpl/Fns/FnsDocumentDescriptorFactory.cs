/*
 * Picks the COM descriptor class that matches the runtime interface of an FNS-side document
 * descriptor, and falls back to the plain DocumentDescriptor.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Fns
{
    internal static class FnsDocumentDescriptorFactory
    {
        [CanBeNull]
        public static DocumentDescriptor Create([CanBeNull] IDocumentDescriptor sourceDocDescriptor)
        {
            // Cases are tested top to bottom, so a source implementing several interfaces gets the
            // first match. A null source matches no type pattern and goes to the default branch.
            switch (sourceDocDescriptor)
            {
                case Integration.Descriptors.Fns.IFnsReportDescriptor report:
                    return FnsReportDescriptor.Create(report);
                case Integration.Descriptors.Fns.IFnsReportAttachmentDescriptor attachment:
                    return FnsReportAttachmentDescriptor.Create(attachment);
                case Integration.Descriptors.Fns.IFnsDeliveryNotificationDescriptor notification:
                    return FnsDeliveryNotificationDescriptor.Create(notification);
                case Integration.Descriptors.ICheckDocumentResultDescriptor checkResult:
                    return CheckDocumentResultDescriptor.Create(checkResult);
                default:
                    return DocumentDescriptor.Create(sourceDocDescriptor);
            }
        }
    }
}
