/*
 * Takes in a processing result for a report circulation and turns it into a
 * ProcessingResultNegativeDocument. The call chain is the same as in the other result receivers:
 * null checks, a required cast of dc to IFns534ReportDC, building the document through the shared
 * IDocumentReceiver, queuing a SendProcessingResultDeliveryNotificationJob, and then creating a
 * technological-document printing task for the document.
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
    public class ProcessingResultNegativeDocumentReceiver : IKELiteDocumentReceiver
    {
        public ProcessingResultNegativeDocumentReceiver(
            [NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender,
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] BackgroundTasks.TechnologicalDocumentPrinting.ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager)
        {
            this.sendDeliveryNotificationJobAppender = sendDeliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(sendDeliveryNotificationJobAppender));
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.techDocPrintingBackgroundTaskManager = techDocPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(techDocPrintingBackgroundTaskManager));
        }

        /// <summary>
        /// The document type this receiver reports it handles is
        /// DocumentType.Fns534.ProcessingResultPrecise. The document it builds is a
        /// ProcessingResultNegativeDocument.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534.ProcessingResultPrecise;

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            // All five arguments are checked before any work, so a null never reaches the document
            // receiver or the job appender.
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

            // A dc that is not an IFns534ReportDC throws an ArgumentException carrying its DCType
            // and Id.
            var fnsDС = dc as IFns534ReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534", nameof(dc));

            // The factory discards the content type and dates the new document with
            // transaction.CreationDate.
            var document = documentReceiver.Receive(
                account,
                fnsDС,
                landaNexDocument,
                (content, type) => new ProcessingResultNegativeDocument(fnsDС, content, transaction.CreationDate),
                true);
            // This uses the same job class as the positive processing receiver. The lambda only
            // forwards the document, transaction id and manager that the appender supplies.
            sendDeliveryNotificationJobAppender.AppendJob(
                account,
                fnsDС,
                transaction,
                document,
                (doc, transactionId, manager) => new SendProcessingResultDeliveryNotificationJob(doc, transactionId, manager));
            // The printing task is created only after both earlier calls return normally. An
            // exception in either one skips it.
            techDocPrintingBackgroundTaskManager.CreateFor(document);
            return document;
        }

        private readonly IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender;
        private readonly IDocumentReceiver documentReceiver;
        private readonly BackgroundTasks.TechnologicalDocumentPrinting.ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
    }
}
