/*
 * Document-level counterpart of the DC parameter extractor. It builds a non-null XSLT parameter
 * dictionary from a typed document, and its type parameter is invariant, unlike the DC version.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base
{
    public interface IDocumentXsltParamsExtractor<TDocument>
        where TDocument : IDocument
    {
        [NotNull]
        Dictionary<string, object> GetParams([NotNull] TDocument document);
    }
}
