/*
 * Finds a document of a given type through dc and checks whether any delivery notification exists
 * for that type, matching on the parent document's exact runtime type.
 */
using System;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    public class Fns534DCDocumentProvider : IFns534DCDocumentProvider
    {
        public IDocument FindDocumentWithNoDeliveryNotification(IFns534DC dc, Type documentType)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");
            if (documentType == null)
                throw new ArgumentNullException("documentType");
            var document = dc.FindDocument(documentType);
            if (document == null)
                return null;
            // Any notification whose parent has this type counts, even one tied to a different
            // document instance of the same type.
            if (FindDeliveryNotificationDocument(dc, documentType) != null)
                return null;
            return document;
        }

        public IDocument FindDeliveryNotificationDocument(IFns534DC dc, Type parentDocumentType)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");
            if (parentDocumentType == null)
                throw new ArgumentNullException("parentDocumentType");
            // GetType() == requires an exact type match, so notifications whose parents are
            // subclasses are not found; when several match, the last in DeliveryNotifications
            // order wins.
            return dc.DeliveryNotifications.LastOrDefault(dn => dn.ParentDocument != null && dn.ParentDocument.GetType() == parentDocumentType);
        }
    }
}
