/*
 * Maps SFR report transaction types to the documents to receive. Most types share
 * ExtractFromTransaction, which yields the main document of a given type, then every attachment,
 * then an optional package description. A provider receipt for a protocol is handled this way too.
 * An abonent receipt for a protocol yields an empty array, and unknown types yield null.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors
{
    using System;
    using System.Collections.Generic;

    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

    using DocumentTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType.SfrReport;
    using TransactionTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.TransactionType.SfrReport;

    public class SfrDocumentsExtractor : IDocumentsExtractor
    {
        #region IDocumentsExtractor Members

        public IEnumerable<LandaNexDocument> ExtractFrom(LandaNexTransaction transaction)
        {
            if(transaction == null)
                throw new ArgumentNullException("transaction");
            // Each case differs only in which document type counts as the main document.
            switch(transaction.Type)
            {
            case TransactionTypes.Report:
                return ExtractFromTransaction(transaction, DocumentTypes.ReportDocument);
            case TransactionTypes.ReportAcknowledgement:
                return ExtractFromTransaction(transaction, DocumentTypes.Acknowledgement);
            case TransactionTypes.DeclineNotice:
                return ExtractFromTransaction(transaction, DocumentTypes.DeclineNotice);
            case TransactionTypes.ProtocolPositive:
                return ExtractFromTransaction(transaction, DocumentTypes.ProtocolCheck);
            case TransactionTypes.ProtocolSuppositive:
                return ExtractFromTransaction(transaction, DocumentTypes.ProtocolRefinementNotice);
            case TransactionTypes.ProtocolProviderReceipt:
                return ExtractFromTransaction(transaction, DocumentTypes.ProtocolRefinementNoticeReceipt);
            case TransactionTypes.ProtocolAbonentReceipt:
                // An empty array means the type is recognised but has no documents to take. This
                // differs from the null returned for unknown types.
                return new LandaNexDocument[0];
            case TransactionTypes.ImpossibleDeliveryNotice:
                return ExtractFromTransaction(transaction, DocumentTypes.ImpossibleDeliveryNotice);
            default:
                return null;
            }
        }

        #endregion

        #region Service methods

        /// <summary>
        /// An iterator, so nothing is looked up until the result is enumerated. The main document
        /// uses the required lookup, and the package description uses the OrDefault lookup.
        /// </summary>
        private IEnumerable<LandaNexDocument> ExtractFromTransaction(LandaNexTransaction transaction, string documentType)
        {
            yield return transaction.GetFirstDocument(documentType);
            // Attachments are found by comparing each document's Type with Attachment, keeping
            // their order in the transaction. For example, documents [main, att1, other, att2]
            // yield main, att1, att2, then the description or its default.
            foreach(var d in transaction.Documents)
            {
                if(d.Type == DocumentTypes.Attachment)
                    yield return d;
            }
            yield return transaction.GetFirstDocumentOrDefault(DocumentTypes.PackageDescription);
        }

        #endregion
    }
}
