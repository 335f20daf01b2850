/*
 * Receives the receipt for an SFR refinement notice. After the argument checks and confirming the
 * container is an SFR report, it stores the document through the shared document receiver as an
 * SfrReportProtocolRefinementNoticeReceiptDocument dated by the transaction's creation date.
 * Unlike the check protocol and refinement notice receivers, no job appender is involved; the
 * stored document is returned directly.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.SfrReport
{
    public class SfrReportProtocolRefinementNoticeReceiptDocumentReceiver : IKELiteDocumentReceiver
    {
        private readonly IDocumentReceiver documentReceiver;

        public SfrReportProtocolRefinementNoticeReceiptDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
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

            // A container that is not an SFR report is rejected with an ArgumentException naming
            // its type and id.
            var sfrDc = dc is ISfrReportDC ? (ISfrReportDC)dc : throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является отчетом СФР", nameof(dc));

            // The factory ignores the content type and uses the transaction's creation date; the
            // last argument is false, as in the other SFR protocol receivers.
            return documentReceiver.Receive(account,
                                            sfrDc,
                                            landaNexDocument,
                                            (content, type) => new SfrReportProtocolRefinementNoticeReceiptDocument(sfrDc, content, transaction.CreationDate),
                                            false);
        }

        /// <summary>
        /// Document type key this receiver reports, the SFR refinement notice receipt constant.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.SfrReport.ProtocolRefinementNoticeReceipt;
    }
}
