/*
 * Prepares a print task description. CreateFor uploads the document to print and its report to
 * drive storage, then builds a TechnologicalDocumentInfoDTO from their locations and the task's
 * organization. Each upload reuses or creates a drive record for its document through the drive
 * information manager and keeps the content for FufLifetimeInDays. The lifetime of the printed
 * result comes from PrintedFormLifetimeInDays.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentInfoCreator : ITechnologicalDocumentInfoCreator
    {
        public TechnologicalDocumentInfoCreator([NotNull] IDocumentToDriveUploader documentToDriveUploader, [NotNull] IKELiteCoreSettings coreSettings, [NotNull] ITechnologicalDocumentPrintingDriveInformationManager technologicalDocumentPrintingDriveInformationManager)
        {
            this.coreSettings = coreSettings ?? throw new ArgumentNullException(nameof(coreSettings));
            this.documentToDriveUploader = documentToDriveUploader ?? throw new ArgumentNullException(nameof(documentToDriveUploader));
            this.technologicalDocumentPrintingDriveInformationManager = technologicalDocumentPrintingDriveInformationManager ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingDriveInformationManager));
        }

        public TechnologicalDocumentInfoDTO CreateFor(TechnologicalDocumentPrintingBackgroundTaskData taskData)
        {
            if (taskData == null) throw new ArgumentNullException(nameof(taskData));

            // The document is uploaded before the report, so if the report upload throws, the
            // document's content is already stored.
            RemoteDocument document = UploadDocument(taskData.DocumentToPrint);
            RemoteDocument report = UploadDocument(taskData.Report);
            TechnologicalDocumentInfoDTO technologicalDocumentInfo = CreateTechnologicalDocumentInfo(taskData, document, report);
            return technologicalDocumentInfo;
        }

        private TechnologicalDocumentInfoDTO CreateTechnologicalDocumentInfo(TechnologicalDocumentPrintingBackgroundTaskData taskData, RemoteDocument document, RemoteDocument report)
        {
            var technologicalDocumentInfo = new TechnologicalDocumentInfoDTO
                {
                    DocumentToPrintUri = document.Location,
                    Options = new PrintOptionsDTO
                        {
                            PrintResultContentTtl = TimeSpan.FromDays(coreSettings.DriveContentsTtlSettings.PrintedFormLifetimeInDays),
                            PrintTaskPriority = PrintTaskPriority.Low,
                            PrintResultType = PrintResultType.Pdf,
                        },
                    ReportUri = report.Location,
                    ReportBindingOrganizationId = taskData.OrganizationId,
                    ReportSenderOrganizationId = taskData.OrganizationId,
                };
            return technologicalDocumentInfo;
        }

        private RemoteDocument UploadDocument(Data.IDocument document)
        {
            // GetOrCreateFor supplies the id the content is stored under, so each upload goes
            // through the document's existing drive information record or a newly created one.
            var documentToPrintDriveInformation = technologicalDocumentPrintingDriveInformationManager.GetOrCreateFor(document);
            return documentToDriveUploader.UploadContentFor(document, documentToPrintDriveInformation.Id, coreSettings.DriveContentsTtlSettings.FufLifetimeInDays);
        }

        private readonly IKELiteCoreSettings coreSettings;
        private readonly IDocumentToDriveUploader documentToDriveUploader;
        private readonly ITechnologicalDocumentPrintingDriveInformationManager technologicalDocumentPrintingDriveInformationManager;
    }
}
