/*
 * Receives a version 2 positive acceptance protocol for a report. It reports the
 * Stat.ProtocolV2Positive type and builds a StatReportProtocolV2PositiveDocument when the shared
 * receive flow calls its factory. Storage, XML printing and the V2 delivery-notification job all
 * come from its base classes.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.Misc;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.ProtocolReceivers.Base;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.ProtocolReceivers
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// КЕ получает протокол о положительном приеме отчета от ТЗ
    /// </summary>
    public class StatReportProtocolV2PositiveDocumentReceiver : StatReportProtocolV2DocumentReceiverBase
    {
        /// <summary>
        /// The three dependencies pass unchanged through the V2 base to the shared base, which
        /// checks them for null.
        /// </summary>
        public StatReportProtocolV2PositiveDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IStatReportDCSendDeliveryNotificationJobAppender deliveryNotificationJobAppender,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
            : base(documentReceiver, deliveryNotificationJobAppender, technologicalDocumentPrintingBackgroundTaskManager)
        {
        }

        /// <summary>
        /// Among the V2 receivers, only this string and the document class below set this receiver
        /// apart.
        /// </summary>
        public override string DocumentType => Models.Types.DocumentType.Stat.ProtocolV2Positive;

        /// <summary>
        /// Invoked by the shared Receive through documentReceiver. The createDateTime argument
        /// there is the transaction's creation date.
        /// </summary>
        protected override IDocument CreateDocument(IDC dc, IDocumentContent documentContent, ContentType contentType, DateTime createDateTime)
            => new StatReportProtocolV2PositiveDocument(dc, documentContent, contentType, createDateTime);
    }
}
