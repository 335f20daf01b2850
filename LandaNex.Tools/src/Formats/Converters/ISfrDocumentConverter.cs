/*
 * Names the IDocumentConverter between LandaNexSfrDocument and SfrDocument as one type; it adds no
 * members.
 */
using TelnoVik.Formats.Sfr;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    public interface ISfrDocumentConverter : IDocumentConverter<LandaNexSfrDocument, SfrDocument>
    {
    }
}
