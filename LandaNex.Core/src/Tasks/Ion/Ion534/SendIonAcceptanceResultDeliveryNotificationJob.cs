/*
 * Delivery-notification job for the abonent's receipt of the ION 534 acceptance result. It
 * supplies the transaction name, declines to update the last-change date, and looks up the
 * acceptance-result notification by the parent document id.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534
{
    internal class SendIonAcceptanceResultDeliveryNotificationJob : SendIonDeliveryNotificationJob
    {
        /// <summary>
        /// Parameterless constructor for creation outside normal code paths, such as loading a
        /// persisted job.
        /// </summary>
        [UsedImplicitly] public SendIonAcceptanceResultDeliveryNotificationJob() : base()
        {
        }

        public SendIonAcceptanceResultDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [CanBeNull] IJobManager jobManager) : base(parentDocument, transactionId, jobManager)
        {
        }

        public override string GetTransactionName()
        {
            return "urn:transaction:ion534-receipt-acceptance-result-abonent";
        }

        public override bool ShouldUpdateLastChangeDate()
        {
            // A fixed false.
            return false;
        }

        public override IDeliveryNotificationDocument FindDeliveryNotification(IFnsIonDC dc, Guid parentDocumentId)
        {
            // The lookup uses the parentDocumentId argument, not the job's own document id.
            return dc.FindAcceptanceResultDeliveryNotification(parentDocumentId);
        }
    }
}
