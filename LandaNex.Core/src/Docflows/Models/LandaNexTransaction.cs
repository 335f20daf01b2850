/*
 * Models one docflow transaction with its documents and an optional Reply transaction. It looks up
 * Documents by exact Type string in four ways: all matches, the first match with a throw when
 * there is none, the first match or null, and a presence test. Each lookup rejects a null type
 * with ArgumentNullException and expects Documents to be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexTransaction
    {
        public Guid Id { get; set; }
        public string Type { get; set; }
        public DateTime CreationDate { get; set; }
        public LandaNexDocument[] Documents { get; set; }
        public LandaNexTransaction Reply { get; set; }

        [NotNull]
        public IEnumerable<LandaNexDocument> GetDocuments([NotNull] string documentType)
        {
            if (documentType == null)
                throw new ArgumentNullException(nameof(documentType));
            // Filtering is deferred, so it runs again on every enumeration of the result.
            return Documents.Where(x => x.Type == documentType);
        }

        [NotNull]
        public LandaNexDocument GetFirstDocument([NotNull] string documentType)
        {
            if (documentType == null)
                throw new ArgumentNullException(nameof(documentType));
            var document = Documents.FirstOrDefault(x => x.Type == documentType);
            // Absence is an error here; the message names this transaction's Type and Id and the
            // requested document type.
            if (document == null)
                throw new ArgumentException($"В транзакции '{Type}' с идентификатором '{Id}' отсутствует документ '{documentType}'");
            return document;
        }

        [CanBeNull]
        public LandaNexDocument GetFirstDocumentOrDefault([NotNull] string documentType)
        {
            if (documentType == null)
                throw new ArgumentNullException(nameof(documentType));
            // Returns null when nothing matches, for callers that treat the document as optional.
            return Documents.FirstOrDefault(x => x.Type == documentType);
        }

        public bool Contains([NotNull] string documentType)
        {
            if (documentType == null)
                throw new ArgumentNullException(nameof(documentType));
            return Documents.Any(x => x.Type == documentType);
        }
    }
}
