/*
 * Takes in a positive acceptance result for a report circulation. After the null checks and the
 * cast of dc to IFns534ReportDC, the shared IDocumentReceiver builds an
 * AcceptanceResultPositiveDocument dated by the transaction. A
 * SendAcceptanceResultDeliveryNotificationJob is then queued for that document, and a
 * technological-document printing task is created for it. The order matters because both later
 * steps need the document that the receive call returns.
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
    public class AcceptanceResultPositiveDocumentReceiver : IKELiteDocumentReceiver
    {
        public AcceptanceResultPositiveDocumentReceiver(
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
        /// DocumentType.Fns534.AcceptanceResultPositive.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534.AcceptanceResultPositive;

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            // Each argument, including docflow, is required. A null throws ArgumentNullException
            // before any side effect.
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

            // Only IFns534ReportDC circulations are accepted. Any other kind raises an
            // ArgumentException with its DCType and Id.
            var fnsDС = dc as IFns534ReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534", nameof(dc));

            // The contentType argument of the factory is ignored. The document always gets
            // transaction.CreationDate as its date.
            var acceptanceResultPositiveDocument = documentReceiver.Receive(
                account,
                fnsDС,
                landaNexDocument,
                (content, type) => new AcceptanceResultPositiveDocument(fnsDС, content, transaction.CreationDate),
                true);
            // The appender receives the job construction as a lambda that passes the document,
            // transaction id and manager it is given straight into the job.
            sendDeliveryNotificationJobAppender.AppendJob(
                account,
                fnsDС,
                transaction,
                acceptanceResultPositiveDocument,
                (doc, transactionId, manager) => new SendAcceptanceResultDeliveryNotificationJob(doc, transactionId, manager));
            // The printing task comes after the notification job, so an exception while queuing
            // the job leaves the document without a printing task.
            techDocPrintingBackgroundTaskManager.CreateFor(acceptanceResultPositiveDocument);
            // The same instance that was passed to the job and the printing manager is returned to
            // the caller.
            return acceptanceResultPositiveDocument;
        }

        private readonly IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender;
        private readonly IDocumentReceiver documentReceiver;
        private readonly BackgroundTasks.TechnologicalDocumentPrinting.ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
    }
}
