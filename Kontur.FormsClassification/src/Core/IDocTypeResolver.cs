/*
 * Maps a document type to its gfvs and to an optional contract gf.
 */
using System.Collections.Generic;

namespace Kontur.FormsClassification.Core
{
    public interface IDocTypeResolver
    {
        List<int> GetGfvsByDocType(string docType);
        int? GetContractGfByDocType(string docType);
    }
}
