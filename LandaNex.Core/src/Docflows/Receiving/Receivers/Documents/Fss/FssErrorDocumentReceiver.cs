/*
 * Receives an FSS error document by delegating to the shared document receiver with a factory that
 * builds an FssErrorDocument. No manager update or export follows, so the result is exactly what
 * that receiver returns.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss
{
    public class FssErrorDocumentReceiver : IKELiteDocumentReceiver
    {
        public FssErrorDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
        }

        /// <summary>
        /// Validates all five arguments, so callers must supply a docflow even though it is not
        /// used after the check.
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

            // The factory discards the type argument and stamps the document with the
            // transaction's creation date. The flag is false, as in the error-receipt receiver and
            // unlike the date-confirmation receiver.
            return documentReceiver.Receive(account, dc, landaNexDocument, (content, type) => new FssErrorDocument(dc, content, transaction.CreationDate), false);
        }

        public string DocumentType { get; } = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType.Fss.Error;

        private readonly IDocumentReceiver documentReceiver;
    }
}
