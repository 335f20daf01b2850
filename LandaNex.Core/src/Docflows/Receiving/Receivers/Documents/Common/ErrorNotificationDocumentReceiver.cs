/*
 * Receives an error notification: Receive rejects any null argument, then delegates to the
 * injected IDocumentReceiver with a factory lambda that builds an ErrorNotificationDocument from
 * content and type, and a final flag of false. DocumentType names the type this receiver answers
 * to, and the one field holds the delegate the constructor sets.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Common
{
    /// <summary>
    /// Stores a received error notification as a new document of the circulation.
    /// </summary>
    public class ErrorNotificationDocumentReceiver : IKELiteDocumentReceiver
    {
        #region Constructors

        public ErrorNotificationDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
        {
            // A null receiver fails here at construction, so Receive never has to check the field
            // again.
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException("documentReceiver");
        }

        #endregion

        #region IKELiteDocumentReceiver Members

        /// <summary>
        /// docflow is checked for null but not otherwise used.
        /// </summary>
        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            // Arguments are checked in parameter order, so when several are null the exception
            // names the first one, account before dc and so on.
            if(account == null)
                throw new ArgumentNullException("account");
            if(dc == null)
                throw new ArgumentNullException("dc");
            if(docflow == null)
                throw new ArgumentNullException("docflow");
            if(transaction == null)
                throw new ArgumentNullException("transaction");
            if(landaNexDocument == null)
                throw new ArgumentNullException("landaNexDocument");

            // The factory stamps the document with the transaction's creation date, not the time
            // of receipt.
            return documentReceiver.Receive(
                account, dc, landaNexDocument,
                (content, type) => new ErrorNotificationDocument(dc, content, type, transaction.CreationDate), false);
        }

        public string DocumentType
        {
            // A fixed value that does not depend on any received data.
            get { return Models.Types.DocumentType.ErrorNotification; }
        }

        #endregion

        private readonly IDocumentReceiver documentReceiver;
    }
}
