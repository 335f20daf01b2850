/*
 * Receives an FSS error receipt by passing the incoming document to the shared document receiver
 * with a factory that creates an FssErrorReceiptDocument. Nothing is exported or updated
 * afterwards.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss
{
    public class FssErrorReceiptDocumentReceiver : IKELiteDocumentReceiver
    {
        public FssErrorReceiptDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
        }

        /// <summary>
        /// Every argument is null-checked before anything is stored, including the docflow, which
        /// the method does not otherwise use.
        /// </summary>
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

            // The document's date is the transaction's creation date, not the time of receipt. The
            // type argument of the factory is ignored, and false is passed as the receiver flag.
            return documentReceiver.Receive(account, dc, landaNexDocument, (content, type) => new FssErrorReceiptDocument(dc, content, transaction.CreationDate), false);
        }

        public string DocumentType { get; } = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType.Fss.ErrorReceipt;

        private readonly IDocumentReceiver documentReceiver;
    }
}
