/*
 * Find the delivery notice that acknowledges a given acceptance result or processing result
 * document in a circulation. Each method scans DeliveryNotifications and returns the last notice
 * whose parent is one of the two matching result types and has the given id, or null when none
 * does.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public static class IFns534ReportDCExtensions
    {
        [CanBeNull]
        public static DeliveryNotificationDocument FindAcceptanceResultDeliveryNotification([NotNull] this IFns534DC dc, Guid parentDocumentId)
        {
            // The type tests come first, so a notice with no parent fails them and its
            // ParentDocument.Id is never read.
            return dc.DeliveryNotifications.LastOrDefault(dn => (dn.ParentDocument is AcceptanceResultPositiveDocument ||
                                                                 dn.ParentDocument is AcceptanceResultNegativeDocument) &&
                                                                dn.ParentDocument.Id == parentDocumentId);
        }

        [CanBeNull]
        public static DeliveryNotificationDocument FindProcessingResultDeliveryNotification([NotNull] this IFns534DC dc, Guid parentDocumentId)
        {
            // A notice whose parent has the right id but is an acceptance result is skipped here,
            // and the reverse holds in the method above.
            return dc.DeliveryNotifications.LastOrDefault(dn => (dn.ParentDocument is ProcessingResultPositiveDocument ||
                                                                 dn.ParentDocument is ProcessingResultNegativeDocument) &&
                                                                dn.ParentDocument.Id == parentDocumentId);
        }
    }
}
