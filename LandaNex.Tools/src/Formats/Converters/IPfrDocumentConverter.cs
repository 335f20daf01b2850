/*
 * Names the IDocumentConverter between LandaNexPfrDocument and PfrDocument as one type; it adds no
 * members.
 */
using TelnoVik.Formats.Pfr;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    public interface IPfrDocumentConverter : IDocumentConverter<LandaNexPfrDocument, PfrDocument>
    {
    }
}
