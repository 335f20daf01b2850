/*
 * Tells whether a report attachment type is one of the seven types listed in ndsAttachmentTypes;
 * any type not in the array, Unknown included, gives false.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public static class ReportAttachmentTypeExtensions
    {
        public static bool IsNdsAttachment(this ReportAttachmentType attachmentType)
        {
            return ndsAttachmentTypes.Contains(attachmentType);
        }

        private static readonly ReportAttachmentType[] ndsAttachmentTypes =
        {
            ReportAttachmentType.PurchaseBook,
            ReportAttachmentType.AdditionalPurchaseBook,
            ReportAttachmentType.SalesBook,
            ReportAttachmentType.AdditionalSalesBook,
            ReportAttachmentType.InvoiceLog,
            ReportAttachmentType.ReceivedInvoiceLog,
            ReportAttachmentType.PersonIssuedInvoice,
        };
    }
}
