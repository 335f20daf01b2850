/*
 * Per-account entry point for producing printed forms. StartPrint uploads the document to the
 * drive, builds a print request around the drive URI and creates a service task. GetPrintResult
 * polls an existing task by id. Both paths run through TryGetPrintResult. It turns any
 * FSPrinterServiceException, which is what the HTTP exception handler throws, into a failed
 * PrintResult, so callers normally get a result object rather than an exception. Exceptions of
 * other types, for example from the drive upload, are not caught and propagate. Instances are
 * built and cached by PrintedFormsClientFactory.
 */
using System;
using JetBrains.Annotations;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using log4net;
using RemoteDocument = TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive.RemoteDocument;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class PrintedFormsClient : IPrintedFormsClient
    {
        public PrintedFormsClient([NotNull] IDocumentToDriveUploader documentToDriveUploader,
                                  [NotNull] IPrintRequestBuilder printRequestBuilder,
                                  [NotNull] KE.API.FSPrinterV3.IFSPrinterClientV3 fSprinterClient,
                                  [NotNull] IPrintResultCreator printResultCreator, [NotNull] IKELiteCoreSettings settings)
        {
            if (documentToDriveUploader == null)
                throw new ArgumentNullException("documentToDriveUploader");
            if (printRequestBuilder == null)
                throw new ArgumentNullException("printRequestBuilder");
            if (fSprinterClient == null)
                throw new ArgumentNullException("fSprinterClient");
            if (printResultCreator == null)
                throw new ArgumentNullException("printResultCreator");
            if (settings == null)
                throw new ArgumentNullException("settings");
            this.documentToDriveUploader = documentToDriveUploader;
            this.printRequestBuilder = printRequestBuilder;
            this.fSprinterClient = fSprinterClient;
            this.printResultCreator = printResultCreator;
            this.settings = settings;
        }

        public PrintResult StartPrint(IDocument document, Priority priority)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            // Guid.Empty stands in for the task id, because none exists if creation fails.
            return TryGetPrintResult(() => DoStartPrintings(document, priority), Guid.Empty);
        }

        public PrintResult GetPrintResult(Guid taskId)
        {
            // taskId is passed separately so that a failed poll still reports which task it was
            // about.
            return TryGetPrintResult(() => fSprinterClient.GetTask(taskId), taskId);
        }

        private InputContent UploadDocument(IDocument document)
        {
            // Uploaded content is kept for the FUF lifetime from settings, which is separate from
            // the printed-form lifetime given to the request.
            var socialContent = documentToDriveUploader.UploadContentFor(document, settings.DriveContentsTtlSettings.FufLifetimeInDays);
            return new InputContent
                {
                    DriveUri = socialContent.Location.ToString()
                };
        }

        /// <summary>
        /// Only FSPrinterServiceException is caught. A task returned with errors is not an
        /// exception here and is classified by GetPrintResultFor instead.
        /// </summary>
        private PrintResult TryGetPrintResult(Func<PrintTask> inquirePrintTask, Guid taskId)
        {
            try
            {
                var printTask = inquirePrintTask.Invoke();
                return GetPrintResultFor(printTask);
            }
            catch (FSPrinterServiceException ex)
            {
                return printResultCreator.GetFailedPrintResult(taskId, ex);
            }
        }

        private PrintResult GetPrintResultFor(PrintTask printTask)
        {
            // A task is failed if it has ErrorInfo or a status other than Executing or Completed.
            // For example, a Completed task with ErrorInfo set still becomes a failed result, with
            // an exception chosen from its error code.
            if (!HaveNotErrors(printTask))
                return printResultCreator.GetFailedPrintResultFor(printTask);
            return printResultCreator.GetExecutingOrCompletedPrintResultFor(printTask);
        }

        private bool HaveNotErrors(PrintTask printTask)
        {
            return printTask.ErrorInfo == null && HaveGoodStatus(printTask);
        }

        private bool HaveGoodStatus(PrintTask printTask)
        {
            return printTask.Status == KE.API.FSprinterV3.TransportObjects.PrintStatus.Executing || printTask.Status == KE.API.FSprinterV3.TransportObjects.PrintStatus.Completed;
        }

        /// <summary>
        /// The upload must come first, because the request is built around the drive URI it
        /// returns.
        /// </summary>
        private PrintTask DoStartPrintings(IDocument document, Priority priority)
        {
            var uploadedDocument = UploadDocument(document);
            var printRequest = printRequestBuilder.Build(uploadedDocument, document, priority, settings.DriveContentsTtlSettings.PrintedFormLifetimeInDays);
            return fSprinterClient.CreateTask(printRequest);
        }

        private readonly IPrintRequestBuilder printRequestBuilder;
        private readonly IDocumentToDriveUploader documentToDriveUploader;
        private readonly KE.API.FSPrinterV3.IFSPrinterClientV3 fSprinterClient;
        private readonly IPrintResultCreator printResultCreator;
        private readonly IKELiteCoreSettings settings;
    }
}
