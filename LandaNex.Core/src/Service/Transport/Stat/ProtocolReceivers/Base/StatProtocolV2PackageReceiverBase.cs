/*
 * Same shape as the V1 base, but wired to the second protocol generation. The notification job is
 * SendStatProtocolV2DeliveryNotificationJob, and an earlier notification is detected with the V2
 * finder. Derived receivers supply the document type, the transaction names and the document
 * factory.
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
    public abstract class StatProtocolV2PackageReceiverBase : StatReportProtocolPackageReceiverBase
    {
        protected StatProtocolV2PackageReceiverBase(IStatReportDCManager dcManager, IStatReportDocumentReceiver documentReceiver, IJobManager jobManager, IJobQueueEditor jobQueueEditor)
            : base(dcManager, documentReceiver, jobManager, jobQueueEditor)
        {
        }

        /// <summary>
        /// SendNotification invokes this factory with the protocol document, the package id as
        /// transaction id, and the base's job manager.
        /// </summary>
        protected override ISendDeliveryNotificationJob<IStatReportDC> CreateSendDeliveryNotificationJob(IDocument document, System.Guid transactionId, IJobManager manager)
        {
            return new SendStatProtocolV2DeliveryNotificationJob(document, transactionId, manager);
        }

        /// <summary>
        /// If a V2 notification is already recorded for this protocol document id, SendNotification
        /// returns before reading the receipt or queuing a job.
        /// </summary>
        protected override bool HasProtocolDeliveryNotification(IStatReportDC dc, System.Guid protocolDocumentId)
        {
            return dc.FindProtocolV2DeliveryNotificationDocument(protocolDocumentId) != null;
        }
    }
}
