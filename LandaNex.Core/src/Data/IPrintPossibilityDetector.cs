/*
 * Decides whether a document can be printed with a given content type.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IPrintPossibilityDetector
    {
        bool CanPrint(IDocument document, ContentType contentType);
    }
}
