/*
 * Receives a version 2 protocol of refining acceptance for a report. It reports the
 * Stat.ProtocolV2Precise type, and its factory builds a
 * StatReportProtocolV2ConditionalPositiveDocument. Storage, XML printing and the V2
 * delivery-notification job all come from its base classes.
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
    /// КЕ получает протокол об уточняющем приеме отчета от ТЗ
    /// </summary>
    public class StatReportProtocolV2PreciseDocumentReceiver : StatReportProtocolV2DocumentReceiverBase
    {
        /// <summary>
        /// The three dependencies pass unchanged through the V2 base to the shared base, which
        /// checks them for null.
        /// </summary>
        public StatReportProtocolV2PreciseDocumentReceiver(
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
        public override string DocumentType => Models.Types.DocumentType.Stat.ProtocolV2Precise;

        /// <summary>
        /// The type string here is ProtocolV2Precise, while the document class created is
        /// StatReportProtocolV2ConditionalPositiveDocument.
        /// </summary>
        protected override IDocument CreateDocument(IDC dc, IDocumentContent documentContent, ContentType contentType, DateTime createDateTime)
            => new StatReportProtocolV2ConditionalPositiveDocument(dc, documentContent, contentType, createDateTime);
    }
}
