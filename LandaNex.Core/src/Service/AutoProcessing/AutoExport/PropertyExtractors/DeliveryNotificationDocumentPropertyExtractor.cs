/*
 * Publishes a delivery notification's receive time and details of its parent document, with
 * placeholder values when there is no parent.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.TypeConversion;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class DeliveryNotificationDocumentPropertyExtractor : BaseDocumentPropertyExtractor<DeliveryNotificationDocument>
    {
        private readonly DocumentTypeConverter documentTypeConverter;

        public DeliveryNotificationDocumentPropertyExtractor()
        {
            documentTypeConverter = new DocumentTypeConverter();

            RegisterDelegate("receiveDateTime", d => d.ReceiveDateTime);
            // No parent yields Guid.Empty here and an empty string for parentDocumentType, so
            // conditions receive a value instead of a null-reference failure.
            RegisterDelegate("parentDocumentId", d => d.ParentDocument == null ? Guid.Empty : d.ParentDocument.Id);
            RegisterDelegate("parentDocumentType", d => d.ParentDocument == null ? "" : documentTypeConverter.ConvertFromType(d.ParentDocument));
        }
    }
}
