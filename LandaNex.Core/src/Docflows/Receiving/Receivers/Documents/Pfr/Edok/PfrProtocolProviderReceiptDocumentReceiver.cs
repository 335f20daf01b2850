/*
 * Stores an incoming EDOK receipt for a protocol refinement notice as a
 * PFRReportProtocolRefinementNoticeReceiptDocument. Receive validates all arguments, requires a
 * PFR report DC, fetches the document content and passes it to the saver together with a factory
 * for the receipt type. The saver's result is returned directly. There is no signature handling,
 * and the DC's send time is left untouched.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

using DocumentTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Pfr.Edok
{
    public class PfrProtocolProviderReceiptDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// Both collaborators must be non-null; otherwise construction throws
        /// ArgumentNullException.
        /// </summary>
        public PfrProtocolProviderReceiptDocumentReceiver([NotNull] IDocumentContentReceiver documentContentReceiver, [NotNull] IDocumentDatabaseSaver dbSaver)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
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

            // Fails with ArgumentException for a DC of another kind, so no content is fetched or
            // saved for it.
            var pfrDC = (dc as IPFRReportDC) ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ПФР", nameof(dc));

            var documentContent = documentContentReceiver.Receive(account, dc, landaNexDocument);

            // The content comes from the saver; the receipt takes the transaction's creation date
            // as its date.
            return dbSaver.Save(pfrDC, landaNexDocument, documentContent, (content, contentType) => new PFRReportProtocolRefinementNoticeReceiptDocument(pfrDC, content, transaction.CreationDate));
        }

        /// <summary>
        /// Key matching EDOK protocol refinement notice receipts to this receiver.
        /// </summary>
        public string DocumentType => DocumentTypes.PfrReport.EDOK.ProtocolRefinementNoticeReceipt;

        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver dbSaver;
    }
}
