/*
 * Picks the XSLT description that fits a document. It returns null when none applies, so callers
 * must handle that case.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public interface IDocumentXsltInfoFinder
    {
        [CanBeNull]
        IDocumentXsltInfo FindFor([NotNull] IDocument document);
    }
}
