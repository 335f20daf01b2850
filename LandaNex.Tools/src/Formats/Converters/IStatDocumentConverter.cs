/*
 * Names the IDocumentConverter between LandaNexStatDocument and StatDocument as one type; it adds
 * no members.
 */
using TelnoVik.Formats.Stat;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    public interface IStatDocumentConverter : IDocumentConverter<LandaNexStatDocument, StatDocument>
    {
    }
}
