/*
 * Receives V2 protocol receipt transactions. The base checks four V2 protocol document types in
 * order: positive, negative, conditional positive and reject. It attaches the receipt to the first
 * one present without a notification.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat.DeliveryNotificationReceivers
{
    [Obsolete("This used by DC.API V1 mechanism. Only for StatReportTransactionsReceiving_Test")]
    public class StatReportProtocolV2DeliveryNotificationReceiver : StatReportDeliveryNotificationReceiverBase
    {
        public StatReportProtocolV2DeliveryNotificationReceiver(
            IStatReportDocumentReceiver documentReceiver,
            IStatReportDCManager dcManager)
            : base(documentReceiver, dcManager, typeof(StatReportProtocolV2PositiveDocument), typeof(StatReportProtocolV2NegativeDocument), typeof(StatReportProtocolV2ConditionalPositiveDocument), typeof(StatReportProtocolV2RejectDocument))
        {
        }

        public override string[] TransactionNames
        {
            // Returns a new one-element array on each read, holding the V2 receipt transaction
            // name.
            get { return new[] {"urn:transaction:statreport-protocol-v2-receipt"};}
        }
    }
}
