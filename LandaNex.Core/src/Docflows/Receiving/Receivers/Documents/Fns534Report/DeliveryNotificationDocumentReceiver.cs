/*
 * Takes an incoming delivery notification (receipt) for an FNS 534 report docflow. It first looks
 * for the parent document the notification refers to, then stores the notification linked to that
 * parent. A technological printing task is scheduled only when the parent is a report. When no
 * parent is found, the notification is not stored and Receive returns null.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Report
{
    using System;

    using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;

    using JetBrains.Annotations;

    public class DeliveryNotificationDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// All three collaborators are required. A null one throws ArgumentNullException naming
        /// that parameter.
        /// </summary>
        public DeliveryNotificationDocumentReceiver(
            [NotNull] IFns534ParentDocumentWithoutNotificationProvider parentDocumentProvider,
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager)
        {
            this.parentDocumentProvider = parentDocumentProvider ?? throw new ArgumentNullException(nameof(parentDocumentProvider));
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.techDocPrintingBackgroundTaskManager = techDocPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(techDocPrintingBackgroundTaskManager));
        }

        public IDocument Receive(
            IAccount account,
            IDC dc,
            LandaNexDocflow docflow,
            LandaNexTransaction transaction,
            LandaNexDocument landaNexDocument)
        {
            // Arguments are checked in parameter order, so the first null one is the one reported.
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

            // A docflow that is not an FNS 534 report docflow throws ArgumentException naming its
            // type and id.
            var fnsDC = dc as IFns534ReportDC
                        ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534",
                            nameof(dc));

            // The parent is looked up by docflow and transaction type. When none is found, the
            // method returns null without storing anything, so callers must handle a null result
            // instead of an exception.
            var parentDocument = parentDocumentProvider.Find(fnsDC, transaction.Type);
            if (parentDocument == null)
                return null;

            // The factory links the new DeliveryNotificationDocument to the parent found above and
            // stamps it with the transaction's creation date.
            var notificationDocument =
                documentReceiver.Receive(
                    account,
                    fnsDC,
                    landaNexDocument,
                    (content, contentType) => new DeliveryNotificationDocument(fnsDC, content, parentDocument, transaction.CreationDate),
                    true);
            // Notifications whose parent is not an IReport are stored and returned, but no
            // printing task is created for them.
            if (notificationDocument.ParentDocument is IReport)
            {
                techDocPrintingBackgroundTaskManager.CreateFor(notificationDocument);
            }

            return notificationDocument;
        }

        /// <summary>
        /// The FNS 534 receipt type key that this receiver reports through IKELiteDocumentReceiver.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534.Receipt;

        private readonly IFns534ParentDocumentWithoutNotificationProvider parentDocumentProvider;
        private readonly IDocumentReceiver documentReceiver;
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
    }
}
