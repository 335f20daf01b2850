/*
 * Reads the form version string from an IFssReportDocument; both the input and the result are
 * declared non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    public interface IFssFormVersionExtractor
    {
        [NotNull]
        string ExtractFrom([NotNull] IFssReportDocument document);
    }
}
