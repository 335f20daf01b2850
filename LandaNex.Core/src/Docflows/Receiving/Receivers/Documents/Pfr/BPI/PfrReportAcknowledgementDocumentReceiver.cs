using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Pfr;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr.BPI
{
    /// <summary>
    /// Получатель документа - подтверждение доставки в ПФР отчета
    /// </summary>
    public class PfrReportAcknowledgementDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// Получатель содержимого документа
        /// </summary>
        private readonly IDocumentContentReceiver documentContentReceiver;
        /// <summary>
        /// Сохранятель документа в БД
        /// </summary>
        private readonly IDocumentDatabaseSaver dbSaver;
        /// <summary>
        /// Получатель подписей
        /// </summary>
        private readonly ISignatureReceiver signatureReceiver;
        /// <summary>
        /// Удалитель сообщений об ошибках отправки ДО ПФР Отчет
        /// </summary>
        private readonly IPfrReportDCSendErrorRemover pfrReportDcSendErrorRemover;

        /// <summary>
        /// Инициализирует экземпляр типа <see cref="PfrReportAcknowledgementDocumentReceiver"/>
        /// </summary>
        /// <param name="documentContentReceiver">Получатель содержимого документа</param>
        /// <param name="dbSaver">Сохранятель документа в БД</param>
        /// <param name="signatureReceiver">Получатель подписей</param>
        /// <param name="pfrReportDcSendErrorRemover">Удалитель сообщений об ошибках отправки ДО ПФР Отчет</param>
        public PfrReportAcknowledgementDocumentReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver dbSaver,
            [NotNull] ISignatureReceiver signatureReceiver,
            [NotNull] IPfrReportDCSendErrorRemover pfrReportDcSendErrorRemover)
        {
            // All four collaborators are required; a null one fails here at construction rather
            // than later inside Receive.
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
            this.pfrReportDcSendErrorRemover = pfrReportDcSendErrorRemover ?? throw new ArgumentNullException(nameof(pfrReportDcSendErrorRemover));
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
            // Every argument is checked up front, so no content is fetched or saved when any of
            // them is null, including docflow, which this method never reads.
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
            // Only report docflows of the pension fund are accepted; any other docflow type is
            // rejected with ArgumentException before anything is stored.
            var pfrDC = dc as IPFRReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ПФР", nameof(dc));

            // The content is fetched with the original dc, not the cast pfrDC; both refer to the
            // same object.
            var receivedContent = documentContentReceiver.Receive(account, dc, landaNexDocument);

            // The lambda ignores contentType and stamps the document with the transaction creation
            // date, not with the time of processing.
            var receivedDocument = dbSaver.Save(pfrDC, landaNexDocument, receivedContent, (content, contentType) => 
                new PFRReportAcknowledgementDocument(pfrDC, content, transaction.CreationDate));

            // Signatures are stored only after the document is saved, because each one is linked
            // to receivedDocument.
            landaNexDocument.Signatures.ForEach(signature => signatureReceiver.Receive(account, pfrDC, receivedDocument, landaNexDocument, signature));
            // Once an acknowledgement has arrived, earlier send error messages for this docflow no
            // longer apply, so they are removed; the Try prefix suggests that a missing error is
            // not treated as a failure.
            pfrReportDcSendErrorRemover.TryRemovePFRSendErrorDocuments(pfrDC);
            return receivedDocument;
        }

        /// <summary>
        /// Обрабатываемый тип документа
        /// </summary>
        public string DocumentType { get { return Models.Types.DocumentType.PfrReport.BPI.ReportAcknowledgement; } }
    }
}
