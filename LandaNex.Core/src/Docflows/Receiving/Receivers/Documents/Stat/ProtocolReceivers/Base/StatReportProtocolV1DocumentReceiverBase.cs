/*
 * Fixes the delivery notification job for version 1 protocol receivers, leaving the document type
 * and document class to subclasses such as the positive and negative receivers. The inherited
 * Receive stores the protocol, schedules printing for XML content, then calls the override below
 * to build the acknowledgement job for the stored document and the transaction identifier.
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
    /// Приемник протоколов (об отказе в) приеме отчёта от ТЗ версии 1
    /// </summary>
    public abstract class StatReportProtocolV1DocumentReceiverBase : StatReportProtocolDocumentReceiverBase
    {
        /// <summary>
        /// Adds no state of its own. All three dependencies go straight to the base constructor,
        /// which throws ArgumentNullException if any of them is null.
        /// </summary>
        protected StatReportProtocolV1DocumentReceiverBase(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IStatReportDCSendDeliveryNotificationJobAppender deliveryNotificationJobAppender,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
            : base(documentReceiver, deliveryNotificationJobAppender, technologicalDocumentPrintingBackgroundTaskManager)
        {
        }

        /// <summary>
        /// Version 1 protocols are acknowledged with the version 1 protocol delivery notification
        /// job.
        /// </summary>
        protected override ISendDeliveryNotificationJob<IStatReportDC> CreateSendDeliveryNotificationJob(
            IDocument document, Guid transactionId, IJobManager manager)
            => new SendStatProtocolDeliveryNotificationJob(document, transactionId, manager);
    }
}
