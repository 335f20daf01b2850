/*
 * Wraps string content in an HTML tag for the given encoding; all arguments and the result are
 * non-null.
 */
using System.Text;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Html
{
    public interface IHtmlContentWrapper
    {
        [NotNull]
        string WrapWithHtmlTag([NotNull] string content, [NotNull] Encoding encoding);
    }
}
