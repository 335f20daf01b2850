/*
 * Finds documents in a stat-report circulation according to their delivery notifications. Both
 * public methods reject null arguments and search the circulation's notification list, where the
 * last match counts as the newest.
 */
using System;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportDCDocumentProvider : IStatReportDCDocumentProvider
    {
        public IDocument FindDocumentWithNoDeliveryNotification(IStatReportDC statReportDc, Type documentType)
        {
            if(statReportDc == null)
                throw new ArgumentNullException("statReportDc");
            if(documentType == null)
                throw new ArgumentNullException("documentType");

            IDocument document = statReportDc.FindDocument(documentType);
            if(document == null)
                return null;

            // Returns the document only if no notification has a parent whose runtime type is
            // exactly documentType. The match is by type, not by this document's Id, and
            // subclasses don't count.
            return FindDeliveryNotification(statReportDc, documentType) != null ? null : document;
        }

        public IDocument FindDeliveryNotificationDocument(IStatReportDC statReportDc, IDocument parentDocument)
        {
            if(statReportDc == null)
                throw new ArgumentNullException("statReportDc");
            if(parentDocument == null)
                throw new ArgumentNullException("parentDocument");

            // Matching here is by parent Id, and notifications without a parent are skipped.
            return statReportDc.FindDeliveryNotifications().LastOrDefault(dn => dn.ParentDocument != null && (parentDocument.Id == dn.ParentDocument.Id));
        }

        private IDocument FindDeliveryNotification(IStatReportDC statReportDc, Type parentDocumentType)
        {
            return statReportDc.FindDeliveryNotifications().LastOrDefault(dn => dn.ParentDocument != null && (dn.ParentDocument.GetType() == parentDocumentType));
        }
    }
}
