/*
 * Wraps a delivery notification document as a descriptor that also records the id of the document
 * it answers. Create sends construction through DescriptorsFactory.CreateSafely. It fixes the type
 * name "deliveryNotification" and the content kind Xml, and works out the parent id that the
 * private constructor requires.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Fns
{
    internal class FnsDeliveryNotificationDescriptor : DocumentDescriptor, IFnsDeliveryNotificationDescriptor
    {
        private FnsDeliveryNotificationDescriptor([NotNull] IDocument source, [CanBeNull] string documentType, ContentType contentType, [NotNull] string parentDocumentId)
            : base(source, documentType, contentType)
        {
            // The parent id is declared non-null, so a null is rejected here instead of being
            // stored.
            if(parentDocumentId == null)
                throw new ArgumentNullException("parentDocumentId");
            ParentDocumentId = parentDocumentId;
        }

        [NotNull]
        public string ParentDocumentId { get; private set; }

        public static IFnsDeliveryNotificationDescriptor Create([CanBeNull] DeliveryNotificationDocument source)
        {
            // A notification with no parent document gets an empty string, not null, so the
            // constructor's check does not throw; otherwise the parent's Id is formatted with
            // ToNumericString.
            return DescriptorsFactory.CreateSafely(source, s => new FnsDeliveryNotificationDescriptor(s, "deliveryNotification", Core.Data.DocumentCirculations.ContentType.Xml, s.ParentDocument == null ? "" : s.ParentDocument.Id.ToNumericString()));
        }
    }
}
