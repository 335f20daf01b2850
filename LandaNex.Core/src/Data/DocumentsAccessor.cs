/*
 * Filters a document list by runtime type on each call, keeping the original order; the list is
 * held by reference, so later changes to it show up in later results.
 */
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class DocumentsAccessor : IDocumentsAccessor
    {
        public DocumentsAccessor(IList<IDocument> documents)
        {
            this.documents = documents;
        }

        public virtual List<TDocument> FindDocuments<TDocument>()
        {
            return documents
                .Where(document => document is TDocument)
                .Cast<TDocument>()
                .ToList();
        }

        private readonly IList<IDocument> documents;
    }
}
