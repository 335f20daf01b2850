/*
 * Stores a PFR send error document for a PFR report DC, but only while that DC already holds an
 * acknowledgement or a protocol document. Receive checks its arguments and casts the DC, then asks
 * IsActual whether the error still applies. Only after that does it fetch the content and have the
 * database saver build a PFRSendErrorDocument dated with the transaction creation date. Unlike the
 * other PFR receivers it processes no signatures, and it may return null instead of a document.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr.BPI
{
    /// <summary>
    /// Получатель документа - сообщение об ошибке
    /// </summary>
    public class PfrSendErrorDocumentReceiver : IKELiteDocumentReceiver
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
        /// Инициализирует экземпляр типа <see cref="PfrSendErrorDocumentReceiver"/>
        /// </summary>
        /// <param name="documentContentReceiver">Получатель содержимого документа</param>
        /// <param name="dbSaver">Сохранятель документа в БД</param>
        public PfrSendErrorDocumentReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver dbSaver)
        {
            // Both dependencies are checked once here, so Receive relies on them being set.
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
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
            // A null argument throws ArgumentNullException before the actuality check, the fetch
            // or the save.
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
            var pfrDC = dc as IPFRReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ПФР", nameof(dc));

            // When the DC has neither an acknowledgement nor a protocol, the method returns null
            // without downloading content or saving anything, so callers must handle a null
            // document. Example: a DC that holds only earlier error documents yields null.
            if (!IsActual(pfrDC))
                return null;

            var receivedContent = documentContentReceiver.Receive(account, dc, landaNexDocument);
            // The content type passed to the factory is not used; the document date comes from the
            // transaction, not from the time of processing.
            var receivedDocument = dbSaver.Save(pfrDC, landaNexDocument, receivedContent, (content, contentType) =>
                new PFRSendErrorDocument(pfrDC, content, transaction.CreationDate));

            return receivedDocument;
        }

        /// <summary>
        /// Обрабатываемый тип документа
        /// </summary>
        public string DocumentType { get { return Models.Types.DocumentType.PfrReport.BPI.DcLastError; } }

        /// <summary>
        /// True when at least one acknowledgement or at least one protocol document is found on the
        /// DC; the || short-circuits, so the protocol lookup runs only when no acknowledgement
        /// exists.
        /// </summary>
        private bool IsActual(IPFRReportDC pfrReportDc)
        {
            return pfrReportDc.FindDocuments<PFRReportAcknowledgementDocument>().Any()
                   || pfrReportDc.FindDocuments<PFRReportProtocolDocument>().Any();
        }
    }
}
