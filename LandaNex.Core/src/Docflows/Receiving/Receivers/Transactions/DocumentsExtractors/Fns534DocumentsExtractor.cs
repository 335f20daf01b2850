/*
 * Maps each FNS 534 transaction type to the documents to receive from it. A report transaction
 * yields a lazily built sequence of the report, its attachments, an optional warrant and the date
 * confirmation. Acceptance and processing results yield their single result document. A 2-NDFL
 * acceptance result yields a protocol and a registry, both optional. The four receipt transaction
 * types share one Receipt document, and any other type gets null.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

using DocumentTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType.Fns534;
using TransactionTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.TransactionType;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors
{
    public class Fns534DocumentsExtractor : IDocumentsExtractor
    {
        #region IDocumentsExtractor Members

        public IEnumerable<LandaNexDocument> ExtractFrom(LandaNexTransaction transaction)
        {
            if(transaction == null)
                throw new ArgumentNullException("transaction");

            switch(transaction.Type)
            {
            case TransactionTypes.Fns534Report.Report:
                // ExtractFromFns534ReportTransaction is an iterator, so its lookups run only when
                // the caller enumerates the result. Any failure from a required lookup appears
                // then, not during this call.
                return ExtractFromFns534ReportTransaction(transaction);
            case TransactionTypes.Fns534Report.AcceptanceResultPositive:
                return new[] {transaction.GetFirstDocument(DocumentTypes.AcceptanceResultPositive)};
            case TransactionTypes.Fns534Report.AcceptanceResultNegative:
                return new[] {transaction.GetFirstDocument(DocumentTypes.AcceptanceResultNegative)};
            case TransactionTypes.Fns534Report.AcceptanceResult2Ndfl:
                // The array always has two entries, protocol first, but either may be the default
                // value when that document is absent.
                return new[] {
                    transaction.GetFirstDocumentOrDefault(DocumentTypes.AcceptanceResult2NdflProtocol),
                    transaction.GetFirstDocumentOrDefault(DocumentTypes.AcceptanceResult2NdflRegistry)
                };
            case TransactionTypes.Fns534Report.ProcessingResultOk:
                return new[] {transaction.GetFirstDocument(DocumentTypes.ProcessingResultOk)};
            case TransactionTypes.Fns534Report.ProcessingResultPrecise:
                return new[] {transaction.GetFirstDocument(DocumentTypes.ProcessingResultPrecise)};
            default:
                // Receipt types are tested only after no explicit case matched. Only when that
                // test also fails is null returned.
                return IsFns534ReceiptTransaction(transaction) ? new[] {transaction.GetFirstDocument(DocumentTypes.Receipt)} : null;
            }
        }

        #endregion

        #region Service methods

        /// <summary>
        /// Yields in a fixed order: the report, every attachment in the order GetDocuments returns
        /// them, the warrant or its default, then the date confirmation. For example, two
        /// attachments and no warrant give five items: report, a1, a2, default, confirmation.
        /// </summary>
        private IEnumerable<LandaNexDocument> ExtractFromFns534ReportTransaction(LandaNexTransaction transaction)
        {
            yield return transaction.GetFirstDocument(DocumentTypes.Report);
            foreach(var d in transaction.GetDocuments(DocumentTypes.Attachment))
                yield return d;
            yield return transaction.GetFirstDocumentOrDefault(DocumentTypes.Warrant);
            yield return transaction.GetFirstDocument(DocumentTypes.DateConfirmation);
        }

        /// <summary>
        /// These four receipt types all carry their content in a document of the Receipt type.
        /// </summary>
        private bool IsFns534ReceiptTransaction(LandaNexTransaction transaction)
        {
            return transaction.Type == TransactionTypes.Fns534Report.ReceiptReportCu ||
                   transaction.Type == TransactionTypes.Fns534Report.ReceiptDateConfirmationAbonent ||
                   transaction.Type == TransactionTypes.Fns534Report.ReceiptAcceptanceResultAbonent ||
                   transaction.Type == TransactionTypes.Fns534Report.ReceiptProcessingResultAbonent;
        }

        #endregion
    }
}
