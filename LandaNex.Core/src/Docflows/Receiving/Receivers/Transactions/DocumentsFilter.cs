/*
 * Chooses which documents of a transaction should be saved into a docflow. These are the documents
 * from the extractor that the docflow does not yet contain, followed by the signature documents
 * whose ids the docflow already contains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions
{
    public class DocumentsFilter : IDocumentsFilter
    {
        public DocumentsFilter([NotNull] ITransactionDocumentsExtractor transactionDocumentsExtractor)
        {
            this.transactionDocumentsExtractor = transactionDocumentsExtractor ?? throw new ArgumentNullException(nameof(transactionDocumentsExtractor));
        }

        public IEnumerable<LandaNexDocument> FilterFor(IDC dc, LandaNexTransaction transaction)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            var documents = GetMainDocuments(dc, transaction);
            var signatureDocuments = GetSignatureDocuments(dc, transaction);
            // The Where filters are deferred, so the FindDocument checks run only when the result
            // is enumerated and see the docflow as it is at that moment. Main documents always
            // come before signatures.
            return documents.Concat(signatureDocuments);
        }

        private IEnumerable<LandaNexDocument> GetMainDocuments(IDC dc, LandaNexTransaction transaction)
        {
            // Null entries from the extractor are dropped before the lookup, which reads
            // document.Id and would fail on them.
            return transactionDocumentsExtractor.ExtractFrom(transaction)
                                                .Where(document => document != null)
                                                .Where(document => dc.FindDocument(document.Id) == null);
        }

        private IEnumerable<LandaNexDocument> GetSignatureDocuments(IDC dc, LandaNexTransaction transaction)
        {
            return transaction.GetDocuments(DocumentType.Signature)
                              .Where(document => dc.FindDocument(document.Id) != null);
        }

        private readonly ITransactionDocumentsExtractor transactionDocumentsExtractor;
    }
}
