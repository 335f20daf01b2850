/*
 * Receives one transaction of a docflow and turns its documents into stored documents. It first
 * lets a signature receiver chosen by the transaction type process the transaction, if such a
 * receiver exists. It then filters the transaction's documents, hands each one to the receiver
 * chosen by its document type, and returns the results that are not null. All three collaborators
 * are supplied through the constructor.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions
{
    public class TransactionReceiver : ITransactionReceiver
    {
        /// <summary>
        /// All three selectors and the filter are required, and a null one throws
        /// ArgumentNullException before any field is set.
        /// </summary>
        public TransactionReceiver([NotNull] IDocumentsFilter documentsFilter,
                                   [NotNull] IKELiteDocumentReceiverSelector landaNexDocumentReceiverSelector,
                                   [NotNull] IKELiteSignatureReceiversSelector landaNexSignatureReceiversSelector)
        {
            if(documentsFilter == null)
                throw new ArgumentNullException("documentsFilter");
            if(landaNexDocumentReceiverSelector == null)
                throw new ArgumentNullException("landaNexDocumentReceiverSelector");
            if(landaNexSignatureReceiversSelector == null)
                throw new ArgumentNullException("landaNexSignatureReceiversSelector");
            this.documentsFilter = documentsFilter;
            this.landaNexDocumentReceiverSelector = landaNexDocumentReceiverSelector;
            this.landaNexSignatureReceiversSelector = landaNexSignatureReceiversSelector;
        }

        /// <summary>
        /// Returns only the documents that the chosen receivers produced. For example, a
        /// transaction with three documents that the filter narrows to two, where one receiver
        /// returns null, yields an array of length one. The signature step always runs before any
        /// document receiver is called.
        /// </summary>
        public IDocument[] Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction)
        {
            if(account == null)
                throw new ArgumentNullException("account");
            if(dc == null)
                throw new ArgumentNullException("dc");
            if(docflow == null)
                throw new ArgumentNullException("docflow");
            if(transaction == null)
                throw new ArgumentNullException("transaction");
            log.Debug(string.Format("Starting to receive transaction '{0}' with id '{1}' that contains documents: '{2}'",
                                    transaction.Type,
                                    transaction.Id,
                                    string.Join(" ",
                                                transaction.Documents.Select(x => string.Format("[{0} - {1}]", x.Id, x.Type)))));
            // The null-conditional call skips the signature step when no signature receiver is
            // selected for this transaction type, instead of throwing.
            landaNexSignatureReceiversSelector.SelectFor(transaction.Type)?.Receive(account, dc, docflow, transaction);
            // ToArray forces the deferred Select to run here, so every document is received inside
            // this call, in the order that the filter returns them.
            return
                documentsFilter.FilterFor(dc, transaction)
                               .Select(landaNexDocument => ReceiveDocument(account, dc, docflow, transaction, landaNexDocument))
                               .Where(x => x != null)
                               .ToArray();
        }

        /// <summary>
        /// The selected receiver is used without a null check, so the selector must supply a
        /// receiver for every document type that the filter lets through. Any exception from the
        /// receiver is passed up to Receive and stops the rest of the transaction.
        /// </summary>
        private IDocument ReceiveDocument(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            var landaNexDocumentReceiver = landaNexDocumentReceiverSelector.SelectFor(landaNexDocument.Type);
            log.Debug(string.Format("Starting to receive document '{0}' with id '{1}", landaNexDocument.Type, landaNexDocument.Id));
            var receivedDocument = landaNexDocumentReceiver.Receive(account, dc, docflow, transaction, landaNexDocument);
            return receivedDocument;
        }

        private readonly IDocumentsFilter documentsFilter;
        private readonly IKELiteDocumentReceiverSelector landaNexDocumentReceiverSelector;
        private readonly IKELiteSignatureReceiversSelector landaNexSignatureReceiversSelector;

        /// <summary>
        /// A single logger named "Core" is shared by all instances and used only for the debug
        /// messages about starting to receive.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
