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
    /// Получатель документа - протокол формального контроля
    /// </summary>
    public class PfrReportProtocolDocumentReceiver : IKELiteDocumentReceiver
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
        /// Инициализирует экземпляр типа <see cref="PfrReportProtocolDocumentReceiver"/>
        /// </summary>
        /// <param name="documentContentReceiver">Получатель содержимого документа</param>
        /// <param name="dbSaver">Сохранятель документа в БД</param>
        /// <param name="signatureReceiver">Получатель подписей</param>
        /// <param name="pfrReportDcSendErrorRemover">Удалитель сообщений об ошибках отправки ДО ПФР Отчет</param>
        public PfrReportProtocolDocumentReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver dbSaver,
            [NotNull] ISignatureReceiver signatureReceiver,
            [NotNull] IPfrReportDCSendErrorRemover pfrReportDcSendErrorRemover)
        {
            // All four collaborators are required; a null one fails at construction.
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
            // Arguments are validated before any content is fetched or saved; docflow is checked
            // but not used.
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
            // Only pension fund report docflows are accepted; others throw ArgumentException.
            var pfrDC = dc as IPFRReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ПФР", nameof(dc));

            var receivedContent = documentContentReceiver.Receive(account, dc, landaNexDocument);

            // The protocol is stamped with the transaction creation date; the content type passed
            // to the factory is ignored.
            var receivedDocument = dbSaver.Save(pfrDC, landaNexDocument, receivedContent, (content, contentType) =>
                new PFRReportProtocolDocument(pfrDC, content, transaction.CreationDate));

            // Signatures are attached to the saved document, so this must come after the save.
            landaNexDocument.Signatures.ForEach(signature => signatureReceiver.Receive(account, pfrDC, receivedDocument, landaNexDocument, signature));
            // A protocol, like an acknowledgement, removes stale send error messages for the
            // docflow; it is removed only after the protocol and its signatures have been stored.
            pfrReportDcSendErrorRemover.TryRemovePFRSendErrorDocuments(pfrDC);
            return receivedDocument;
        }

        /// <summary>
        /// Обрабатываемый тип документа
        /// </summary>
        public string DocumentType { get { return Models.Types.DocumentType.PfrReport.BPI.Protocol; } }
    }
}
