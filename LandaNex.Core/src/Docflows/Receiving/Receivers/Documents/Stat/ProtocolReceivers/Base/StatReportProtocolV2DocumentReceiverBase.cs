/*
 * Fixes the delivery-notification job for version 2 protocol receivers. Every subclass gets a
 * SendStatProtocolV2DeliveryNotificationJob built from the document, transaction id and job
 * manager. The document type and the document factory are left for the concrete receivers to
 * supply.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.Misc;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.ProtocolReceivers.Base
{
    /// <summary>
    /// Приемник протоколов (об отказе в) приеме отчёта от ТЗ версии 2
    /// </summary>
    public abstract class StatReportProtocolV2DocumentReceiverBase : StatReportProtocolDocumentReceiverBase
    {
        /// <summary>
        /// Adds no state. The dependencies go straight to the shared base, which checks them for
        /// null.
        /// </summary>
        protected StatReportProtocolV2DocumentReceiverBase(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IStatReportDCSendDeliveryNotificationJobAppender deliveryNotificationJobAppender,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
            : base(documentReceiver, deliveryNotificationJobAppender, technologicalDocumentPrintingBackgroundTaskManager)
        {
        }

        /// <summary>
        /// Because the override lives here, V2 receivers only have to supply DocumentType and
        /// CreateDocument.
        /// </summary>
        protected override ISendDeliveryNotificationJob<IStatReportDC> CreateSendDeliveryNotificationJob(IDocument document, Guid transactionId, IJobManager manager)
            => new SendStatProtocolV2DeliveryNotificationJob(document, transactionId, manager);
    }
}
