/*
 * Checks an IPFRReportDC for an account; the result is typed as the base IDC and is declared
 * non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public interface ICheckPfrTaskImpl
    {
        [NotNull]
        IDC Execute([NotNull] IPFRReportDC dc, [NotNull] IAccount account);
    }
}
