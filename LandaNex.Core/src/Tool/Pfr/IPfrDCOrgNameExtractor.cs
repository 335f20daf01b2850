/*
 * Extracts an organization name from a non-null IPFRReportDC; the result may be null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr
{
    public interface IPfrDCOrgNameExtractor
    {
        [CanBeNull]
        string ExtractFrom([NotNull] IPFRReportDC dc);
    }
}
