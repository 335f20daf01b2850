/*
 * Takes an incoming date-confirmation document for an FNS 534 report docflow and stores it through
 * the shared document receiver. It then updates the docflow from the parsed confirmation (send
 * time and inspection), re-exports the report with its attachments and warrant, queues a
 * delivery-notification job, and schedules technological printing of the confirmation. Receive
 * drives every step. The private helpers work only on the docflow and on the document that Receive
 * has already stored, so they must run after it is saved.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Report
{
    using System;

    using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
    using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
    using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

    using JetBrains.Annotations;

    public class DateConfirmationDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// All five collaborators are required. A null one throws ArgumentNullException naming that
        /// parameter, so a miswired instance fails here rather than partway through Receive.
        /// </summary>
        public DateConfirmationDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IFns534ReportManager fns534ReportManager,
            [NotNull] IDocumentExporter documentExporter,
            [NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.fns534ReportManager = fns534ReportManager ?? throw new ArgumentNullException(nameof(fns534ReportManager));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
            this.sendDeliveryNotificationJobAppender = sendDeliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(sendDeliveryNotificationJobAppender));
            this.techDocPrintingBackgroundTaskManager = techDocPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(techDocPrintingBackgroundTaskManager));
        }

        public IDocument Receive(
            IAccount account,
            IDC dc,
            LandaNexDocflow docflow,
            LandaNexTransaction transaction,
            LandaNexDocument landaNexDocument)
        {
            // Arguments are checked in parameter order, so when several are null the exception
            // names the first one.
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            if (docflow == null)
            {
                throw new ArgumentNullException(nameof(docflow));
            }

            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            if (landaNexDocument == null)
            {
                throw new ArgumentNullException(nameof(landaNexDocument));
            }

            // Only FNS 534 report docflows are accepted. Any other docflow throws
            // ArgumentException, with its type and id in the message, before anything is stored.
            var fnsDC = dc as IFns534ReportDC
                        ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534",
                            nameof(dc));

            // The factory turns the received content into a DateConfirmationDocument stamped with
            // the transaction's creation date, not the time of receipt. The contentType argument
            // is ignored.
            var confirmationDocument =
                documentReceiver.Receive(
                    account,
                    fnsDC,
                    landaNexDocument,
                    (content, contentType) => new DateConfirmationDocument(fnsDC, content, transaction.CreationDate),
                    true);

            // UpdateDC parses the confirmation that was just stored, so it has to follow Receive.
            // The re-export, the notification job and the printing task all come after the docflow
            // is updated.
            UpdateDC(fnsDC, confirmationDocument);
            ReExportDocuments(fnsDC);

            // The appender supplies the document, transaction id and manager. This factory turns
            // them into a SendReportConfirmationDeliveryNotificationJob for the stored
            // confirmation.
            sendDeliveryNotificationJobAppender
                .AppendJob(account, fnsDC, transaction, confirmationDocument, (document, transactionId, manager) => new SendReportConfirmationDeliveryNotificationJob(document, transactionId, manager));
            techDocPrintingBackgroundTaskManager.CreateFor(confirmationDocument);

            return confirmationDocument;
        }

        /// <summary>
        /// The FNS 534 date-confirmation type key that this receiver reports through
        /// IKELiteDocumentReceiver.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534.DateConfirmation;

        /// <summary>
        /// The content parser is obtained once and shared by both updates, so the confirmation is
        /// not parsed twice.
        /// </summary>
        private void UpdateDC(IFns534ReportDC dc, DateConfirmationDocument confirmationDocument)
        {
            var contentParser = confirmationDocument.GetContentParser();
            UpdateSendTime(dc, contentParser);
            AssignInspections(dc, contentParser);
        }

        /// <summary>
        /// A missing send time leaves the docflow's stored send time untouched, and the manager is
        /// not called.
        /// </summary>
        private void UpdateSendTime(IDC dc, IReportDateConfirmationContentParser confirmationContentParser)
        {
            var sendTime = confirmationContentParser.GetSendTime();
            if (sendTime.HasValue)
                fns534ReportManager.UpdateSendTime(dc, sendTime.Value);
        }

        /// <summary>
        /// Only null skips the assignment. An empty inspection code is still passed to the manager.
        /// </summary>
        private void AssignInspections(IFnsReportDC dc, IReportDateConfirmationContentParser confirmationContentParser)
        {
            var inspectionCode = confirmationContentParser.GetInspectionCode();
            if (inspectionCode != null)
                fns534ReportManager.AssignInspectionsFromConfirmation(dc, inspectionCode);
        }

        /// <summary>
        /// The report is exported first, then each ReportAttachmentDocument in the docflow (none if
        /// there are no attachments), then the warrant, but only when the docflow has one.
        /// </summary>
        private void ReExportDocuments(IFns534ReportDC dc)
        {
            documentExporter.Export(dc.GetReport());

            dc.GetDocuments<ReportAttachmentDocument>().ForEach(documentExporter.Export);
            documentExporter.ExportIfNotNull(dc.Warrant);
        }

        /// <summary>
        /// Injected collaborators. They are set once in the constructor and never reassigned.
        /// </summary>
        private readonly IDocumentReceiver documentReceiver;
        private readonly IFns534ReportManager fns534ReportManager;
        private readonly IDocumentExporter documentExporter;
        private readonly IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender;
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
    }
}
