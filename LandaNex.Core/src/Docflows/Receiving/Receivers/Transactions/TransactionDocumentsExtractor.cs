/*
 * Gets the documents of a transaction by asking the injected extractors in array order and using
 * the answer of the first extractor that handles it.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions
{
    public class TransactionDocumentsExtractor : ITransactionDocumentsExtractor
    {
        public TransactionDocumentsExtractor([NotNull] IDocumentsExtractor[] documentsExtractors)
        {
            this.documentsExtractors = documentsExtractors ?? throw new ArgumentNullException(nameof(documentsExtractors));
        }

        public IEnumerable<LandaNexDocument> ExtractFrom(LandaNexTransaction transaction)
        {
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            foreach(var documentsExtractor in documentsExtractors)
            {
                var documents = documentsExtractor.ExtractFrom(transaction);
                // A null answer means the extractor does not handle this transaction. An empty but
                // non-null collection still ends the search.
                if(documents != null)
                    return documents;
            }
            // Reached when the array is empty or every extractor returned null.
            throw new ArgumentException($"Сохранение транзакции '{transaction.Type}' не поддерживается", nameof(transaction));
        }

        private readonly IDocumentsExtractor[] documentsExtractors;
    }
}
