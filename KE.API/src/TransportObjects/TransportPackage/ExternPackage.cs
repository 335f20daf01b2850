/*
 * Holds a docflow transaction's documents and signatures in two separate lists, linked only by a
 * signature's DocumentId matching a document's Id. Lookups filter by document type or identifier,
 * and GetPackageDocument turns a missing type into an ExternPackageDocumentNotFoundException
 * naming the transaction and docflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace KE.API.TransportObjects.TransportPackage
{
    /// <summary>
    /// A transaction of a docflow as the Extern API takes and gives it: its documents (contents already compressed and
    /// encrypted as each one says) and their signatures.
    /// </summary>
    public class ExternPackage
    {
        public ExternPackage()
        {
        }

        public ExternPackage(ExternDocFlowEnum dcType, Guid dcId, string transactionType)
        {
            DCType = dcType;
            DcId = dcId;
            TransactionType = transactionType;
        }

        public ExternDocFlowEnum DCType { get; set; }

        public Guid DcId { get; set; }

        public string TransactionType { get; set; }

        public Guid? TransactionId { get; set; }

        public string TransactionName { get; set; }

        public DateTime? TransactionDate { get; set; }

        public List<ExternPackageDocument> Documents { get; set; } = new List<ExternPackageDocument>();

        public List<ExternPackageSignature> Signatures { get; set; } = new List<ExternPackageSignature>();

        public void AddDocument(ExternPackageDocument document)
        {
            // Null is refused before adding, but duplicates are not checked, so the same document
            // can be added twice.
            Documents.Add(document ?? throw new ArgumentNullException(nameof(document)));
        }

        public void AddSignature(ExternPackageSignature signature)
        {
            Signatures.Add(signature ?? throw new ArgumentNullException(nameof(signature)));
        }

        /// <summary>
        /// Returns the list itself rather than a copy.
        /// </summary>
        public IEnumerable<ExternPackageDocument> GetDocuments()
        {
            return Documents;
        }

        public IEnumerable<ExternPackageDocument> GetDocuments(string documentType)
        {
            // Exact, case-sensitive match of Type; a null type matches documents whose Type is
            // null.
            return Documents.Where(d => d.Type == documentType);
        }

        public ExternPackageDocument FindPackageDocument(string documentType)
        {
            // With several documents of one type, the one added first wins; none gives null.
            return Documents.FirstOrDefault(d => d.Type == documentType);
        }

        public ExternPackageDocument FindPackageDocument(Guid documentId)
        {
            return Documents.FirstOrDefault(d => d.Id == documentId);
        }

        public ExternPackageDocument GetPackageDocument(string documentType)
        {
            // Same lookup, but a missing document throws instead of giving null.
            return FindPackageDocument(documentType) ?? throw new ExternPackageDocumentNotFoundException(this, documentType);
        }

        public IEnumerable<ExternPackageSignature> GetSignatures()
        {
            return Signatures;
        }

        public IEnumerable<ExternPackageSignature> GetSignatures(Guid documentId)
        {
            // The filter is deferred and runs when enumerated, so it sees signatures added later;
            // an unknown id gives an empty sequence.
            return Signatures.Where(s => s.DocumentId == documentId);
        }
    }
}
