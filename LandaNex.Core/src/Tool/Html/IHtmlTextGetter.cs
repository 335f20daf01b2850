/*
 * Returns HTML text for a non-null IDocument; the text is declared non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Html
{
    public interface IHtmlTextGetter
    {
        [NotNull]
        string Get([NotNull] IDocument document);
    }
}
