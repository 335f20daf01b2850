/*
 * Lookup helpers that search dc.DeliveryNotifications for notifications tied to a parent document,
 * by parent type, parent Id or both. Type checks use `is`, so parents of derived types match too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    [Obsolete("Методы из этого класса должны постепенно переехать в IFns534DCDocumentProvider")]
    public static class IFns534DCExtensions
    {
        [CanBeNull]
        public static DeliveryNotificationDocument FindDateConfirmationDeliveryNotification([NotNull] this IFns534DC dc, Guid parentDocumentId)
        {
            return FindDeliveryNotification<DateConfirmationDocument>(dc, parentDocumentId);
        }

        [CanBeNull]
        public static DeliveryNotificationDocument FindDeliveryNotification<TParentDocument>([NotNull] this IFns534DC dc, Guid parentDocumentId)
            where TParentDocument : Document
        {
            // `is` is false for a null parent, so notifications without a parent are skipped; when
            // several match, the last one in sequence order is returned.
            return dc.DeliveryNotifications.LastOrDefault(dn => dn.ParentDocument is TParentDocument && dn.ParentDocument.Id == parentDocumentId);
        }

        [NotNull]
        public static List<DeliveryNotificationDocument> FindDeliveryNotifications<TParentDocument>([NotNull] this IFns534DC dc)
            where TParentDocument : Document
        {
            // Never returns null; when nothing matches, the result is an empty list.
            return dc.DeliveryNotifications.Where(dn => dn.ParentDocument is TParentDocument).ToList();
        }

        [CanBeNull]
        public static DeliveryNotificationDocument FindDeliveryNotification([NotNull] this IFns534DC dc, [NotNull] IDocument parentDocument)
        {
            return FindDeliveryNotification(dc, parentDocument.Id);
        }

        [CanBeNull]
        public static DeliveryNotificationDocument FindDeliveryNotification([NotNull] this IFns534DC dc, Guid parentDocumentId)
        {
            // Matches on Id alone with FirstOrDefault, so among several notifications for the same
            // parent this returns the first, while the typed overload above returns the last.
            return dc.DeliveryNotifications.FirstOrDefault(dn => dn.ParentDocument != null && dn.ParentDocument.Id == parentDocumentId);
        }
    }
}
