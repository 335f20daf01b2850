/*
 * Finds all documents of the requested type and returns them as a list.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IDocumentsAccessor
    {
        List<TDocument> FindDocuments<TDocument>();
    }
}
