using System;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Submission
{
    /// <summary>
    /// Получатель документа - отрицательный результат приемки ФНС 534
    /// </summary>
    public class Fns534SubmissionAcceptanceResultNegativeDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// Базовый получатель документов
        /// </summary>
        private readonly IDocumentReceiver documentReceiver;
       
        /// <summary>
        /// Queues the job that sends the delivery notification for the received acceptance result.
        /// </summary>
        private readonly IFns534SendDeliveryNotificationJobAppender deliveryNotificationJobAppender;

        /// <summary>
        /// Creates background tasks that print technical documents.
        /// </summary>
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;

        /// <summary>
        /// Инициализирует экземпляр типа <see cref="Fns534SubmissionAcceptanceResultNegativeDocumentReceiver"/>
        /// </summary>
        /// <param name="documentReceiver">Базовый получатель документов</param>
        /// <param name="sendDeliveryNotificationJobAppender">Добавляет задачу отправки извещения о получении</param>
        /// <param name="techDocPrintingBackgroundTaskManager">Менеджер фоновых задач печати технологических документов</param>
        public Fns534SubmissionAcceptanceResultNegativeDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager)
        {
            
            // All three collaborators are required; a null one fails at construction.
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            deliveryNotificationJobAppender = sendDeliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(sendDeliveryNotificationJobAppender));
            this.techDocPrintingBackgroundTaskManager = techDocPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(techDocPrintingBackgroundTaskManager));
        }

        /// <summary>
        /// Обработать документ
        /// </summary>
        /// <param name="account">Аккаунт</param>
        /// <param name="dc">Электронный документ</param>
        /// <param name="docflow">Документооборот. Несёт метаданные документа</param>
        /// <param name="transaction">Транзакция, в которой был получен документ</param>
        /// <param name="landaNexDocument">Непосредственно документ</param>
        /// <returns>Документ (обработанный от сервиса)</returns>
        public IDocument Receive(
            IAccount account,
            IDC dc,
            LandaNexDocflow docflow,
            LandaNexTransaction transaction,
            LandaNexDocument landaNexDocument)
        {
            // Arguments are validated before anything is received; docflow is checked but not
            // used.
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if (transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if (landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));
            // Only tax authority submission docflows are accepted; any other type throws
            // ArgumentException.
            var submissionDc = dc as IFns534SubmissionDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является представлением ФНС 534", nameof(dc));

            // The base receiver does the content fetch and save; signatures are
            // saved, and the document is stamped with the transaction creation date.
            var receivedDocument = documentReceiver.Receive(account, submissionDc, landaNexDocument, (content, type) =>
                new AcceptanceResultNegativeDocument(submissionDc, content, transaction.CreationDate), saveSignatures: true);
            // The notification job is queued only after the document is saved, because the job
            // factory receives that document; the same job type serves both negative and positive
            // results.
            deliveryNotificationJobAppender.AppendJob(account, submissionDc, transaction, receivedDocument, 
                (document, transactionId, manager) => new SendFns534SubmissionAcceptanceResultDeliveryNotificationJob(document, transactionId, manager));
            // Printing is queued last, after the notification job, for the same saved document.
            techDocPrintingBackgroundTaskManager.CreateFor(receivedDocument);
            return receivedDocument;
        }

        /// <summary>
        /// Обрабатываемый тип документа
        /// </summary>
        public string DocumentType { get { return Models.Types.DocumentType.Fns534Submission.AcceptanceResultNegative; } }
    }
}
