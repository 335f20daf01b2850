/*
 * Picks documents that suit a display region from a main array and from an optional extra array,
 * which may be null.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public interface IDocumentMatch
    {
        IList<IDocument> FindDocuments(IDocument[] documents, [CanBeNull] IDocument[] documentsAdditional, DocumentDisplayRegion documentDisplayRegion);
    }
}
