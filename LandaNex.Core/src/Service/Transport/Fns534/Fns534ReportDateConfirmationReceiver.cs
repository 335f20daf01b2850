/*
 * Processes the date confirmation for a 534 report. It stores the confirmation document and, only
 * when one is received, queues it for printing. A single content parser then supplies the send
 * time, the inspection code and the report name, and these are written to the docflow. After that
 * the report, the warrant and the attachments are exported. A delivery notification is sent last,
 * but only when batch sending of reports is not fully enabled.
 */
using System;
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
    public class Fns534ReportDateConfirmationReceiver : IDateConfirmationReceiver<IFns534ReportDC>
    {
        /// <summary>
        /// Every dependency is checked at construction, so a missing one fails with
        /// ArgumentNullException here rather than later during package processing.
        /// </summary>
        public Fns534ReportDateConfirmationReceiver([NotNull] IDocumentExporter documentExporter,
                                                    [NotNull] IFns534DocumentReceiver documentReceiver,
                                                    [NotNull] IDeliveryNotificationSender<IFns534ReportDC> deliveryNotificationSender,
                                                    [NotNull] IFns534ReportManager fns534ReportManager,
                                                    [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager,
                                                    [NotNull] IKELiteCoreSettings landaNexCoreSettings)
        {
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.deliveryNotificationSender = deliveryNotificationSender ?? throw new ArgumentNullException(nameof(deliveryNotificationSender));
            this.fns534ReportManager = fns534ReportManager ?? throw new ArgumentNullException(nameof(fns534ReportManager));
            this.technologicalDocumentPrintingBackgroundTaskManager = technologicalDocumentPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingBackgroundTaskManager));
            this.landaNexCoreSettings = landaNexCoreSettings ?? throw new ArgumentNullException(nameof(landaNexCoreSettings));
        }

        public void ReceiveDateConfirmation(ExternPackage package, Guid packageId, DateTime packageDateTime, IFns534ReportDC dc, Certificate certificate)
        {
            // The factory ignores the content type and builds a DateConfirmationDocument that
            // carries the package date.
            var specificationDocument = documentReceiver.ReceiveDocument(dc, package, "urn:document:report534-date-confirmation",
                                                                         (documentContent, contentType) => new DateConfirmationDocument(dc, documentContent, packageDateTime), certificate);
            // If no document is received, the method returns here, and there is no printing task,
            // no docflow update, no export and no notification.
            if(specificationDocument == null) return;
            technologicalDocumentPrintingBackgroundTaskManager.CreateFor(specificationDocument);

            // One parser built from the stored confirmation feeds the three updates below, so they
            // all read the same content.
            var confirmationContentParser = specificationDocument.GetContentParser();
            UpdateSendTime(dc, confirmationContentParser);
            AssignInspections(dc, confirmationContentParser);
            SaveFileName(dc, confirmationContentParser);

            // Export follows SaveFileName, so the exported report already carries the file name
            // set from the confirmation.
            documentExporter.ExportIfNotNull(dc.GetReport());
            documentExporter.ExportIfNotNull(dc.Warrant);
            dc.GetDocuments<ReportAttachmentDocument>()
              .ForEach(documentExporter.ExportIfNotNull);
            // The notification is skipped only when both batch flags are true. With
            // BatchHandlingEnabled true and BatchSendReportEnabled false the condition holds and
            // the notification is still sent.
            if(!landaNexCoreSettings.FnsBatchHandlingSettings.BatchHandlingEnabled || !landaNexCoreSettings.FnsBatchHandlingSettings.BatchSendReportEnabled)
            {
                // The job factory is passed to the sender, which supplies the transaction id and
                // manager for the SendReportConfirmationDeliveryNotificationJob it creates.
                deliveryNotificationSender.SendFnsNotification(package, packageId, specificationDocument, certificate, (document, transactionId, manager) => new SendReportConfirmationDeliveryNotificationJob(document, transactionId, manager));
            }
        }

        /// <summary>
        /// Writes the send time only when the confirmation contains one; otherwise the stored send
        /// time stays as it was.
        /// </summary>
        private void UpdateSendTime([NotNull] IDC dc,
                                    [NotNull] IReportDateConfirmationContentParser confirmationContentParser)
        {
            var sendTime = confirmationContentParser.GetSendTime();
            if(sendTime.HasValue)
                fns534ReportManager.UpdateSendTime(dc, sendTime.Value);
        }

        /// <summary>
        /// Assigns inspections only when the confirmation yields an inspection code; a null code
        /// leaves the docflow unchanged.
        /// </summary>
        private void AssignInspections([NotNull] IFnsReportDC dc,
                                       [NotNull] IReportDateConfirmationContentParser confirmationContentParser)
        {
            var inspectionCode = confirmationContentParser.GetInspectionCode();
            if(inspectionCode != null)
                fns534ReportManager.AssignInspectionsFromConfirmation(dc, inspectionCode);
        }

        /// <summary>
        /// Builds the file name as the report name, a dot and the extension found for the report's
        /// content type. A report name R and extension E give "R.E". A null report name gives ".E"
        /// under C# string concatenation, and a null extension gives "R.".
        /// </summary>
        private static void SaveFileName([NotNull] IFnsReportDC dc,
                                         [NotNull] IReportDateConfirmationContentParser confirmationContentParser)
        {
            var reportName = confirmationContentParser.GetReportName();
            var report = dc.GetReport();
            var extension = ContentTypeConverter.FindExtension(report.ContentType);
            var fileName = reportName + "." + extension;
            report.SetFileName(fileName);
        }

        private readonly IDeliveryNotificationSender<IFns534ReportDC> deliveryNotificationSender;
        private readonly IDocumentExporter documentExporter;
        private readonly IFns534DocumentReceiver documentReceiver;
        private readonly IFns534ReportManager fns534ReportManager;
        private readonly IKELiteCoreSettings landaNexCoreSettings;
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;
    }
}
