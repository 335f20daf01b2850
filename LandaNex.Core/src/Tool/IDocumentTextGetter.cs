/*
 * Gets an IDocument's text, or its XML formatted, with an optional encoding that may be null.
 */
using System.Text;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IDocumentTextGetter
    {
        string GetText([NotNull] IDocument document, [CanBeNull] Encoding encoding);
        string FormatXmlSafely([NotNull] IDocument document, [CanBeNull] Encoding encodingDefault);
    }
}
