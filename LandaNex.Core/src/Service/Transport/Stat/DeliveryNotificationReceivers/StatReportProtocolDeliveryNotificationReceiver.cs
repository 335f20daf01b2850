/*
 * Receives protocol receipt transactions by configuring the base with the positive and negative
 * protocol document types, positive checked first. A receipt goes to whichever protocol still
 * lacks a notification.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat.DeliveryNotificationReceivers
{
    [Obsolete("This used by DC.API V1 mechanism. Only for StatReportTransactionsReceiving_Test")]
    public class StatReportProtocolDeliveryNotificationReceiver : StatReportDeliveryNotificationReceiverBase
    {
        public StatReportProtocolDeliveryNotificationReceiver(
            IStatReportDocumentReceiver documentReceiver,
            IStatReportDCManager dcManager)
            : base(documentReceiver, dcManager, typeof(StatReportProtocolPositiveDocument), typeof(StatReportProtocolNegativeDocument))
        {
        }

        public override string[] TransactionNames
        {
            // A single transaction name, in a new array on each read.
            get { return new[] {"urn:transaction:statreport-protocol-receipt"};}
        }
    }
}
