/*
 * Specializes the protocol package receiver for the first protocol generation. Delivery
 * notifications are sent with SendStatProtocolDeliveryNotificationJob, and an earlier notification
 * is found with the V1 lookup on the circulation. Concrete receivers derive from this class and
 * still supply the document type, the transaction names and the document factory.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat.ProtocolReceivers.Base
{
    [System.Obsolete("This used by DC.API V1 mechanism. Only for StatReportTransactionsReceiving_Test")]
    public abstract class StatProtocolV1PackageReceiverBase : StatReportProtocolPackageReceiverBase
    {
        protected StatProtocolV1PackageReceiverBase(IStatReportDCManager dcManager, IStatReportDocumentReceiver documentReceiver, IJobManager jobManager, IJobQueueEditor jobQueueEditor)
            : base(dcManager, documentReceiver, jobManager, jobQueueEditor)
        {
        }

        /// <summary>
        /// The base Receive passes this method to SendNotification as the job factory.
        /// SendNotification calls it only when the package carries a receipt and no V1 notification
        /// exists yet.
        /// </summary>
        protected override ISendDeliveryNotificationJob<IStatReportDC> CreateSendDeliveryNotificationJob(IDocument document, System.Guid transactionId, IJobManager manager)
        {
            return new SendStatProtocolDeliveryNotificationJob(document, transactionId, manager);
        }

        /// <summary>
        /// A non-null lookup result makes SendNotification return early, so no second job is queued
        /// for that protocol document.
        /// </summary>
        protected override bool HasProtocolDeliveryNotification(IStatReportDC dc, System.Guid protocolDocumentId)
        {
            return dc.FindProtocolV1DeliveryNotificationDocument(protocolDocumentId) != null;
        }
    }
}
