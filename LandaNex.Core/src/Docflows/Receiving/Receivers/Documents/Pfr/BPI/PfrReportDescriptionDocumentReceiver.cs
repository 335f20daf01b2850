/*
 * Turns an incoming PFR report description into a stored document. Receive checks its arguments,
 * fetches the content through the content receiver, and has the database saver build a
 * PFRReportDescriptionDocument bound to the report DC and dated with the transaction creation
 * date. It then hands every signature of the incoming document to the signature receiver. The
 * order matters, because each signature is attached to the document that the save returns. Unlike
 * the acknowledgement and protocol receivers, it does not try to remove send error documents.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr.BPI
{
    /// <summary>
    /// Получатель документа - описание отчетности
    /// </summary>
    public class PfrReportDescriptionDocumentReceiver : IKELiteDocumentReceiver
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
        /// Инициализирует экземпляр типа <see cref="PfrReportDescriptionDocumentReceiver"/>
        /// </summary>
        /// <param name="documentContentReceiver">Получатель содержимого документа</param>
        /// <param name="dbSaver">Сохранятель документа в БД</param>
        /// <param name="signatureReceiver">Получатель подписей</param>
        public PfrReportDescriptionDocumentReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver dbSaver,
            [NotNull] ISignatureReceiver signatureReceiver)
        {
            // Each dependency is checked here, so a receiver built without one fails at
            // construction and Receive can use the fields without null checks.
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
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
            // Every argument is required: a null throws ArgumentNullException before any content
            // is fetched or anything is saved.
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
            // The as cast gives null for a DC that is not a PFR report, and the ?? turns that into
            // an ArgumentException naming the DC type and id. Since dc is already known to be
            // non-null here, reading DCType and Id cannot fail.
            var pfrDC = dc as IPFRReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ПФР", nameof(dc));

            var receivedContent = documentContentReceiver.Receive(account, pfrDC, landaNexDocument);

            // The factory ignores the content type and stamps the document with the transaction
            // creation date, not the time of processing; the saver returns the stored document
            // that the signatures below are tied to.
            var receivedDocument = dbSaver.Save(pfrDC, landaNexDocument, receivedContent, (content, contentType) => 
                new PFRReportDescriptionDocument(pfrDC, content, transaction.CreationDate));

            // One signature receiver call per signature, each tied to the saved document; with no
            // signatures nothing is called and the document is returned as saved.
            landaNexDocument.Signatures.ForEach(signature => signatureReceiver.Receive(account, pfrDC, receivedDocument, landaNexDocument, signature));
            return receivedDocument;
        }

        /// <summary>
        /// Обрабатываемый тип документа
        /// </summary>
        public string DocumentType { get { return Models.Types.DocumentType.PfrReport.BPI.ReportDescription; } }
    }
}
