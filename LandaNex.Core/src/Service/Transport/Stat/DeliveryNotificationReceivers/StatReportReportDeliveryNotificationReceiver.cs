/*
 * Receives report receipt transactions against the single StatReportDocument parent type. Unlike
 * the protocol receivers, it overrides the base hook so that each received notification gets a
 * technological document printing task.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat.DeliveryNotificationReceivers
{
    [Obsolete("This used by DC.API V1 mechanism. Only for StatReportTransactionsReceiving_Test")]
    public class StatReportReportDeliveryNotificationReceiver : StatReportDeliveryNotificationReceiverBase
    {
        public StatReportReportDeliveryNotificationReceiver(
            [NotNull] IStatReportDocumentReceiver documentReceiver,
            [NotNull] IStatReportDCManager dcManager,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
            : base(documentReceiver, dcManager, typeof(StatReportDocument))
        {
            // Only the print task manager is null-checked here; the other arguments go to the base
            // unchanged.
            this.technologicalDocumentPrintingBackgroundTaskManager = technologicalDocumentPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingBackgroundTaskManager));
        }

        public override string[] TransactionNames
        {
            // One transaction name, in a new array on each read.
            get { return new[] {"urn:transaction:statreport-receipt-report-cu"};}
        }

        /// <summary>
        /// The base calls this only after ReceiveDocument has returned a document, so the document
        /// passed here is never null.
        /// </summary>
        protected override void CreateTechnologicalDocumentPrintTaskFor(IDocument document)
        {
            technologicalDocumentPrintingBackgroundTaskManager.CreateFor(document);
        }

        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;
    }
}
