/*
 * Extracts an InnKpp from a non-null IPFRReportDC, returning null when it cannot.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Tools;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr
{
    public interface IPfrDCInnKppExtractor
    {
        [CanBeNull]
        InnKpp ExtractFrom([NotNull] IPFRReportDC dc);
    }
}
