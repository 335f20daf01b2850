/*
 * Receives a delivery notification for a statistics-report circulation and ties it to a parent
 * document. After null checks and a cast to IStatReportDC, the parent provider looks up a document
 * using the circulation and the transaction's type. If none is found, the method returns null and
 * stores nothing. Otherwise the injected IDocumentReceiver stores the notification through a
 * factory that links it to that parent and stamps it with the transaction's creation date. A
 * printing task is queued only when the parent is a report document.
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
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat
{
    /// <summary>
    /// КЕ получает уведомление о доставке документа от ТЗ
    /// </summary>
    public class StatReportDeliveryNotificationDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// Each dependency is checked when the receiver is built, so Receive never meets a null
        /// field.
        /// </summary>
        public StatReportDeliveryNotificationDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IStatReportDCParentDocumentWithoutNotificationProvider parentDocumentProvider,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
        {
            this.parentDocumentProvider = parentDocumentProvider ?? throw new ArgumentNullException(nameof(parentDocumentProvider));
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.technologicalDocumentPrintingBackgroundTaskManager = technologicalDocumentPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingBackgroundTaskManager));
        }

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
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
            // A circulation of any other kind is rejected with an ArgumentException naming its
            // type and id, before the parent lookup or any storage.
            var statDC = dc as IStatReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является документооборотом Росстат", nameof(dc));
            // The lookup must come before storing, because the notification factory below needs
            // the parent document.
            var parentDocument = parentDocumentProvider.Find(statDC, transaction.Type);
            // Callers must handle a null result. In that case no notification is stored and no
            // printing task is created.
            if(parentDocument == null)
                return null;
            // The factory closes over parentDocument and the transaction, so every stored
            // notification carries that parent and the transaction's creation date.
            var notification = documentReceiver.Receive(
                account,
                statDC,
                landaNexDocument,
                (content, contentType) => new StatReportDeliveryNotificationDocument(statDC, content, parentDocument, transaction.CreationDate),
                true);
            // Printing here depends on the parent's type, not on content type as in the protocol
            // receivers. A notification whose parent is not an IStatReportDocument is returned
            // without a printing task.
            if(notification.ParentDocument is IStatReportDocument)
                technologicalDocumentPrintingBackgroundTaskManager.CreateFor(notification);
            return notification;
        }

        /// <summary>
        /// Stat.Receipt is the type string under which this receiver is identified.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Stat.Receipt;

        private readonly IStatReportDCParentDocumentWithoutNotificationProvider parentDocumentProvider;
        private readonly IDocumentReceiver documentReceiver;
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;
    }
}
