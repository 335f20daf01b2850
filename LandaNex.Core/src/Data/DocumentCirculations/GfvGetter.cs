/*
 * Finds the gfv number of a document. It prefers the value the document carries itself and
 * otherwise asks the formats document getter.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class GfvGetter : IGfvGetter
    {
        public GfvGetter(IFormatsDocumentGetter formatsDocumentGetter)
        {
            this.formatsDocumentGetter = formatsDocumentGetter;
        }

        public int GetFor([NotNull] IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            var hasGfvDocument = document as IHasGfvDocument;
            // A gfv of 0 counts as unset, so such documents fall back to the formats lookup.
            if (hasGfvDocument == null || hasGfvDocument.Gfv == 0)
                return formatsDocumentGetter.Get(document, false).Gfv;
            return hasGfvDocument.Gfv;
        }

        private readonly IFormatsDocumentGetter formatsDocumentGetter;
    }
}
