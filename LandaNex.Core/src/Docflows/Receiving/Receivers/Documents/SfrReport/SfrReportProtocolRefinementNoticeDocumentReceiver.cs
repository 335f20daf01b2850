/*
 * Receives an SFR report protocol refinement notice. Once the arguments are checked and the
 * container is confirmed as an SFR report, the shared document receiver stores it as an
 * SfrReportProtocolRefinementNoticeDocument dated by the transaction's creation date. The job
 * appender then decides from the container and docflow whether to add a receipt job. This is the
 * same sequence as the check protocol receiver, differing only in the document class and type key.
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
    public class SfrReportProtocolRefinementNoticeDocumentReceiver : IKELiteDocumentReceiver
    {
        private readonly IDocumentReceiver documentReceiver;
        private readonly ISfrReportProtocolAbonentReceiptJobAppender sfrReportProtocolAbonentReceiptJobAppender;

        public SfrReportProtocolRefinementNoticeDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            ISfrReportProtocolAbonentReceiptJobAppender sfrReportProtocolAbonentReceiptJobAppender
            )
        {
            // Both dependencies are required; a null for either throws ArgumentNullException here.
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

            // A non-SFR container is rejected with an ArgumentException naming its type and id.
            var sfrDc = dc is ISfrReportDC ? (ISfrReportDC)dc : throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является отчетом СФР", nameof(dc));

            // The content type handed to the factory is not used, and the final argument is false,
            // matching the check protocol receiver.
            var result = documentReceiver.Receive(account, sfrDc
                                                         , landaNexDocument
                                                         , (content, type) => new SfrReportProtocolRefinementNoticeDocument(sfrDc, content, transaction.CreationDate)
                                                         , false);

            // Runs only after a successful store, so the appender always sees the notice already
            // saved in the container.
            sfrReportProtocolAbonentReceiptJobAppender.AppendJobIfNeeded(sfrDc, docflow);

            return result;
        }

        /// <summary>
        /// Document type key this receiver reports, the SFR refinement notice constant.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.SfrReport.ProtocolRefinementNotice;
    }
}
