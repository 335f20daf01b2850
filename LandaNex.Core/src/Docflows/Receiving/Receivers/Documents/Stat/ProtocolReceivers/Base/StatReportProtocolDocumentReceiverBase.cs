/*
 * Provides the shared receive sequence for statistics-report protocol documents. After null checks
 * and a cast of the circulation to IStatReportDC, it hands storage to the injected
 * IDocumentReceiver with a factory lambda that calls the subclass's CreateDocument. An XML result
 * then gets a technological printing task. Last, the delivery-notification appender is given the
 * subclass's CreateSendDeliveryNotificationJob as a job factory. Subclasses supply only the
 * document type string, the document factory and the notification job factory.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.Misc;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.ProtocolReceivers.Base
{
    /// <summary>
    /// Приемник протоколов (об отказе в) приеме отчёта от ТЗ
    /// </summary>
    public abstract class StatReportProtocolDocumentReceiverBase : IKELiteDocumentReceiver
    {
        /// <summary>
        /// Each dependency is checked here so that Receive can use the fields without null checks.
        /// A missing one throws ArgumentNullException when the receiver is built, not when the
        /// first document arrives.
        /// </summary>
        protected StatReportProtocolDocumentReceiverBase(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IStatReportDCSendDeliveryNotificationJobAppender deliveryNotificationJobAppender,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.deliveryNotificationJobAppender = deliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(deliveryNotificationJobAppender));
            this.technologicalDocumentPrintingBackgroundTaskManager = technologicalDocumentPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingBackgroundTaskManager));
        }

        public abstract string DocumentType { get; }

        public IDocument Receive(
            IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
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
            // Any circulation that is not an IStatReportDC is rejected with an ArgumentException
            // naming its type and id, before anything is stored.
            var statDC = dc as IStatReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является документооборотом Росстат", nameof(dc));
            // The lambda defers document construction to documentReceiver, which supplies the
            // content and content type. The creation time comes from the transaction, not from the
            // moment of receipt.
            var document = documentReceiver.Receive(
                account, statDC, landaNexDocument, (content, contentType) => CreateDocument(statDC, content, contentType, transaction.CreationDate), true);
            // Only XML content schedules a printing task. Other content types skip it but still
            // get the delivery-notification job below.
            if(document.ContentType == ContentType.Xml)
                technologicalDocumentPrintingBackgroundTaskManager.CreateFor(document);
            // This must run after the document is received, because the job factory takes that
            // document. The method group lets each subclass choose the job type.
            deliveryNotificationJobAppender.AppendJob(account, statDC, transaction, document, CreateSendDeliveryNotificationJob);
            return document;
        }

        /// <summary>
        /// Called back from documentReceiver.Receive with the received content and content type.
        /// createDateTime is the transaction's creation date.
        /// </summary>
        protected abstract IDocument CreateDocument(IDC dc, IDocumentContent documentContent, ContentType contentType, DateTime createDateTime);

        /// <summary>
        /// Factory handed to the notification appender, which invokes it with the document, a
        /// transaction id and a job manager.
        /// </summary>
        protected abstract ISendDeliveryNotificationJob<IStatReportDC> CreateSendDeliveryNotificationJob(IDocument document, Guid transactionId, IJobManager manager);

        private readonly IDocumentReceiver documentReceiver;
        private readonly IStatReportDCSendDeliveryNotificationJobAppender deliveryNotificationJobAppender;
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;
    }
}
