/*
 * Takes in a positive processing result for a report circulation. dc must be an IFns534ReportDC.
 * The shared IDocumentReceiver builds a ProcessingResultPositiveDocument dated by the transaction.
 * The received document is then passed first to the appender, which queues a
 * SendProcessingResultDeliveryNotificationJob, and then to the technological-document printing
 * manager. The steps run in that order, and an exception at any step stops the ones after it.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Report
{
    public class ProcessingResultPositiveDocumentReceiver : IKELiteDocumentReceiver
    {
        public ProcessingResultPositiveDocumentReceiver(
            [NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender,
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] BackgroundTasks.TechnologicalDocumentPrinting.ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager)
        {
            this.sendDeliveryNotificationJobAppender = sendDeliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(sendDeliveryNotificationJobAppender));
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.techDocPrintingBackgroundTaskManager = techDocPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(techDocPrintingBackgroundTaskManager));
        }

        /// <summary>
        /// The document type this receiver reports it handles, taken from
        /// DocumentType.Fns534.ProcessingResultOk.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534.ProcessingResultOk;

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            // Any null argument, including docflow, throws ArgumentNullException before anything
            // is received.
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));

            // Other circulation kinds are rejected with an ArgumentException that names their
            // DCType and Id.
            var fnsDС = dc as IFns534ReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534", nameof(dc));

            // The content type passed to the factory is not used. The document date is
            // transaction.CreationDate.
            var document = documentReceiver.Receive(
                account,
                fnsDС,
                landaNexDocument,
                (content, type) => new ProcessingResultPositiveDocument(fnsDС, content, transaction.CreationDate),
                true);
            // This uses the same notification job class as the negative processing receiver. The
            // appender provides the transaction id and manager that the lambda hands to the job.
            sendDeliveryNotificationJobAppender.AppendJob(
                account,
                fnsDС,
                transaction,
                document,
                (doc, transactionId, manager) => new SendProcessingResultDeliveryNotificationJob(doc, transactionId, manager));
            // The printing task runs last, for the same document that was just queued for
            // notification.
            techDocPrintingBackgroundTaskManager.CreateFor(document);

            return document;
        }

        private readonly IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender;
        private readonly IDocumentReceiver documentReceiver;
        private readonly BackgroundTasks.TechnologicalDocumentPrinting.ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
    }
}
