/*
 * Turns an incoming decline notice of an ISfrReportDC flow into an SfrReportDeclineNoticeDocument.
 * Fetching and storing the content is left to the injected IDocumentReceiver; this class only
 * supplies the typed factory.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.SfrReport
{
    public class SfrReportDeclineNoticeDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// A null IDocumentReceiver is rejected here, so Receive never needs to test it.
        /// </summary>
        public SfrReportDeclineNoticeDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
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
            // A flow that is not an ISfrReportDC fails with an ArgumentException carrying its
            // DCType and Id before anything is received. The factory dates the notice with the
            // transaction's CreationDate, and false is always passed as the last flag.
            var sfrDc = dc as ISfrReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является отчетом СФР", nameof(dc));
            return documentReceiver.Receive<SfrReportDeclineNoticeDocument>(
                account,
                sfrDc,
                landaNexDocument,
                (content, type) => new SfrReportDeclineNoticeDocument(sfrDc, content, transaction.CreationDate),
                false);
        }

        /// <summary>
        /// Reports DocumentType.SfrReport.DeclineNotice as the document type this receiver handles.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.SfrReport.DeclineNotice;

        private readonly IDocumentReceiver documentReceiver;
    }
}
