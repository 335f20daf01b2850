/*
 * Delivery-notification job for the abonent's receipt of the ION response, the only sibling shown
 * that asks for the last-change date to be updated.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534
{
    internal class SendResponseDeliveryNotificationJob : SendIonDeliveryNotificationJob
    {
        [UsedImplicitly] public SendResponseDeliveryNotificationJob() : base()
        {
        }

        public SendResponseDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [CanBeNull] IJobManager jobManager) : base(parentDocument, transactionId, jobManager)
        {
        }

        public override string GetTransactionName()
        {
            return "urn:transaction:ion534-receipt-response-abonent";
        }

        public override bool ShouldUpdateLastChangeDate()
        {
            // True here, while the acceptance-result and date-confirmation jobs return false.
            return true;
        }

        public override IDeliveryNotificationDocument FindDeliveryNotification(IFnsIonDC dc, Guid parentDocumentId)
        {
            // The lookup uses the job's DocumentId and ignores the parentDocumentId argument. It
            // is typed to FnsIonResponseDocument.
            return dc.FindDeliveryNotification<FnsIonResponseDocument>(DocumentId);
        }
    }
}
