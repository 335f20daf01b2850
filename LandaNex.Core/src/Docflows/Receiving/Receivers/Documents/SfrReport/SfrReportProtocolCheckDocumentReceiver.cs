/*
 * Receives an SFR report check protocol. After argument checks and confirming the container is an
 * SFR report, the shared document receiver stores it as an SfrReportProtocolCheckDocument dated by
 * the transaction's creation date. The container and docflow are then given to the job appender,
 * which adds a receipt job if it finds one needed. That job is considered only after the protocol
 * has been stored.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.SfrReport
{
    public class SfrReportProtocolCheckDocumentReceiver : IKELiteDocumentReceiver
    {
        private readonly IDocumentReceiver documentReceiver;
        private readonly ISfrReportProtocolAbonentReceiptJobAppender sfrReportProtocolAbonentReceiptJobAppender;

        public SfrReportProtocolCheckDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] ISfrReportProtocolAbonentReceiptJobAppender sfrReportProtocolAbonentReceiptJobAppender
        )
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.sfrReportProtocolAbonentReceiptJobAppender = sfrReportProtocolAbonentReceiptJobAppender ?? throw new ArgumentNullException(nameof(sfrReportProtocolAbonentReceiptJobAppender));
        } 

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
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

            // Containers that are not SFR reports are rejected with an ArgumentException naming
            // their type and id.
            var sfrDc = dc is ISfrReportDC ? (ISfrReportDC)dc : throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является отчетом СФР", nameof(dc));

            // The factory ignores the content type, and the final argument is false, as in the
            // other SFR protocol receivers here.
            var result = documentReceiver.Receive(account, sfrDc, landaNexDocument, (content, type) => new SfrReportProtocolCheckDocument(sfrDc, content, transaction.CreationDate), false);

            // Reached only if the receive above returned normally, so a failed store never adds a
            // job.
            sfrReportProtocolAbonentReceiptJobAppender.AppendJobIfNeeded(sfrDc, docflow);

            return result;
        }

        /// <summary>
        /// Document type key this receiver reports, the SFR check protocol constant.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.SfrReport.ProtocolCheck;
    }
}
