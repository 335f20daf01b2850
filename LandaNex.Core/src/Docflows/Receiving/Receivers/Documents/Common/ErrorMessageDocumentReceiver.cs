/*
 * Receives an error document from a transaction by checking every argument for null and passing
 * the work to a shared IDocumentReceiver. It supplies a factory that builds an
 * ErrorMessageDocument from the content and type the shared receiver resolves. The DocumentType
 * property ties this receiver to the Error document type.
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
    public class ErrorMessageDocumentReceiver : IKELiteDocumentReceiver
    {
        #region Constructors

        /// <summary>
        /// A null receiver is rejected here, so Receive can use the field without checking it
        /// again.
        /// </summary>
        public ErrorMessageDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException("documentReceiver");
        }

        #endregion

        #region IKELiteDocumentReceiver Members

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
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

            // The lambda captures dc and transaction. Every document it builds therefore belongs
            // to this circulation and is dated with the transaction's CreationDate, not the time
            // it was received.
            return documentReceiver.Receive(account, dc, landaNexDocument,
                                            (content, type) => new ErrorMessageDocument(dc, content, type, transaction.CreationDate), false);
        }

        public string DocumentType
        {
            // This is the key that matches this receiver to incoming documents of the Error type.
            get { return Models.Types.DocumentType.Error; }
        }

        #endregion

        private readonly IDocumentReceiver documentReceiver;
    }
}
