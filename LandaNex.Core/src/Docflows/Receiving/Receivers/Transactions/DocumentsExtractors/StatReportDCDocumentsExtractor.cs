/*
 * Maps statistics report transaction types to the documents to receive. A report transaction
 * yields the report and its date confirmation, both through the required lookup. Each
 * first-version and second-version protocol type yields its one protocol document. Three receipt
 * types share the Receipt document, and every other type gets null.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

using DocumentTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType.Stat;
using TransactionTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.TransactionType;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors
{
    public class StatReportDCDocumentsExtractor : IDocumentsExtractor
    {
        #region IDocumentsExtractor Members

        public IEnumerable<LandaNexDocument> ExtractFrom(LandaNexTransaction transaction)
        {
            if(transaction == null)
                throw new ArgumentNullException("transaction");

            switch(transaction.Type)
            {
            case TransactionTypes.StatReport.Report:
                // This is a deferred iterator, so the two lookups run only when the result is
                // enumerated.
                return ExtractFromStatReportTransaction(transaction);
            case TransactionTypes.StatReport.ProtocolPositive:
                return new[] {transaction.GetFirstDocument(DocumentTypes.ProtocolPositive)};
            case TransactionTypes.StatReport.ProtocolNegative:
                return new[] {transaction.GetFirstDocument(DocumentTypes.ProtocolNegative)};

            // The second-version protocols add precise and reject outcomes alongside the positive
            // and negative ones. Each outcome is still a single document.
            case TransactionTypes.StatReport.ProtocolV2Positive:
                return new[] {transaction.GetFirstDocument(DocumentTypes.ProtocolV2Positive)};
            case TransactionTypes.StatReport.ProtocolV2Negative:
                return new[] {transaction.GetFirstDocument(DocumentTypes.ProtocolV2Negative)};
            case TransactionTypes.StatReport.ProtocolV2Precise:
                return new[] {transaction.GetFirstDocument(DocumentTypes.ProtocolV2Precise)};
            case TransactionTypes.StatReport.ProtocolV2Reject:
                return new[] {transaction.GetFirstDocument(DocumentTypes.ProtocolV2Reject)};
            default:
                // Receipt types are checked only here, after every explicit protocol case has
                // failed to match.
                return IsStatReceiptTransaction(transaction) ? new[] {transaction.GetFirstDocument(DocumentTypes.Receipt)} : null;
            }
        }

        #endregion

        #region Service methods

        /// <summary>
        /// Always exactly two items, report then date confirmation. Attachments and optional
        /// documents are not collected for this flow.
        /// </summary>
        private IEnumerable<LandaNexDocument> ExtractFromStatReportTransaction(LandaNexTransaction transaction)
        {
            yield return transaction.GetFirstDocument(DocumentTypes.Report);
            yield return transaction.GetFirstDocument(DocumentTypes.DateConfirmation);
        }

        /// <summary>
        /// The report receipt and both protocol-receipt types carry a document of the Receipt type.
        /// </summary>
        private bool IsStatReceiptTransaction(LandaNexTransaction transaction)
        {
            return transaction.Type == TransactionTypes.StatReport.ReceiptReportCu ||
                   transaction.Type == TransactionTypes.StatReport.ProtocolReceipt ||
                   transaction.Type == TransactionTypes.StatReport.ProtocolV2Receipt;
        }

        #endregion
    }
}
