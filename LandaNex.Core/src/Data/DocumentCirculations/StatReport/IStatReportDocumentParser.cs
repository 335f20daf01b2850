/*
 * Parses a stat report document into a LandaNexStatDocument.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public interface IStatReportDocumentParser
    {
        LandaNexStatDocument Parse(IStatReportDocument statReportDocument);
    }
}
