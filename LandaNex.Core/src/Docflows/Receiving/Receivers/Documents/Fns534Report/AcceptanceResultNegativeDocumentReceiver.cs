/*
 * Takes in a negative acceptance result for a report circulation in three steps, in a fixed order.
 * First, the shared IDocumentReceiver builds and returns an AcceptanceResultNegativeDocument.
 * Next, the appender queues a SendAcceptanceResultDeliveryNotificationJob for that document.
 * Finally, the technological-document printing manager creates a task for the same document. The
 * dc argument must be an IFns534ReportDC, and the one cast object feeds both the document factory
 * and the job appender.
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
    public class AcceptanceResultNegativeDocumentReceiver : IKELiteDocumentReceiver
    {
        public AcceptanceResultNegativeDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender,
            [NotNull] BackgroundTasks.TechnologicalDocumentPrinting.ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.sendDeliveryNotificationJobAppender = sendDeliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(sendDeliveryNotificationJobAppender));
            this.techDocPrintingBackgroundTaskManager = techDocPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(techDocPrintingBackgroundTaskManager));
        }

        /// <summary>
        /// The document type this receiver reports it handles, taken from
        /// DocumentType.Fns534.AcceptanceResultNegative.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534.AcceptanceResultNegative;

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            // Null checks come first, so a null argument throws ArgumentNullException before
            // anything is received, queued or sent to printing.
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

            // A dc of any other circulation kind throws an ArgumentException naming its DCType and
            // Id, before the document receiver is touched.
            var fnsDС = dc as IFns534ReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534", nameof(dc));

            // The factory ignores the content type and stamps the document with
            // transaction.CreationDate. The result is held so that the next two steps and the
            // return value all refer to the same document.
            var processingResultsNegativeDocument = documentReceiver.Receive(
                account,
                fnsDС,
                landaNexDocument,
                (content, type) => new AcceptanceResultNegativeDocument(fnsDС, content, transaction.CreationDate),
                true);
            // The lambda only maps the document, transaction id and manager supplied by the
            // appender onto the job constructor. The positive acceptance receiver uses the same
            // job class.
            sendDeliveryNotificationJobAppender.AppendJob(
                account,
                fnsDС,
                transaction,
                processingResultsNegativeDocument,
                (doc, transactionId, manager) => new SendAcceptanceResultDeliveryNotificationJob(doc, transactionId, manager));
            // The printing task is created last. If receiving or queuing the notification throws,
            // no printing task exists for the document.
            techDocPrintingBackgroundTaskManager.CreateFor(processingResultsNegativeDocument);
            return processingResultsNegativeDocument;
        }

        private readonly IDocumentReceiver documentReceiver;
        private readonly IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender;
        private readonly BackgroundTasks.TechnologicalDocumentPrinting.ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
    }
}
