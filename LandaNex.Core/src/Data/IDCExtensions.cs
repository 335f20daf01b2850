/*
 * Selects the check documents whose parent is the given document, matched by Id rather than by
 * reference; those without a parent are skipped.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public static class IDCExtensions
    {
        [NotNull]
        public static IList<ICheckDocument> FindCheckDocuments([NotNull] this IDC dc, IDocument document)
        {
            return dc.CheckDocuments.FindAll(cd => cd.ParentDocument != null && cd.ParentDocument.Id == document.Id);
        }
    }
}
