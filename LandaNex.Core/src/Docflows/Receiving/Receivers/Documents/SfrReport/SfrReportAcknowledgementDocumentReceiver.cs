/*
 * Turns an incoming acknowledgement document of an ISfrReportDC flow into an
 * SfrReportAcknowledgementDocument. The whole receive step is delegated to the injected
 * IDocumentReceiver; this class only supplies the factory that builds the typed document.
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
    public class SfrReportAcknowledgementDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// The single IDocumentReceiver dependency is required, so a null one fails when the
        /// receiver is built rather than on the first Receive.
        /// </summary>
        public SfrReportAcknowledgementDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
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
            // Only ISfrReportDC instances are accepted; any other IDC fails with an
            // ArgumentException whose message carries its DCType and Id. The factory stamps the
            // document with the transaction's CreationDate. The final flag is the constant false,
            // whereas the attachment receiver computes its flag.
            var sfrDc = dc as ISfrReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является отчетом СФР", nameof(dc));
            return documentReceiver.Receive<SfrReportAcknowledgementDocument>(
                account,
                sfrDc,
                landaNexDocument,
                (content, type) => new SfrReportAcknowledgementDocument(sfrDc, content, transaction.CreationDate),
                false);
        }

        public string DocumentType => Models.Types.DocumentType.SfrReport.Acknowledgement;

        private readonly IDocumentReceiver documentReceiver;
    }
}
