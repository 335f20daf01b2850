/*
 * Chooses the documents to receive from the common Error and ErrorNotification transactions,
 * returning exactly one document for each. For every other transaction type it returns null.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors
{
    using TransactionTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.TransactionType;

    public class CommonDocumentsExtractor : IDocumentsExtractor
    {
        #region IDocumentsExtractor Members

        public IEnumerable<LandaNexDocument> ExtractFrom(LandaNexTransaction transaction)
        {
            if(transaction == null)
                throw new ArgumentNullException("transaction");

            switch(transaction.Type)
            {
            case TransactionTypes.Error:
                // Both cases use GetFirstDocument rather than the GetFirstDocumentOrDefault lookup
                // used elsewhere for optional documents.
                return new[] {transaction.GetFirstDocument(DocumentType.Error)};
            case TransactionTypes.ErrorNotification:
                return new[] {transaction.GetFirstDocument(DocumentType.ErrorNotification)};
            default:
                // Null, not an empty sequence, is what other transaction types get here.
                return null;
            }
        }

        #endregion
    }
}
