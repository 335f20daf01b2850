using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport
{
    /// <summary>Повторная проверка, что отчет содержит в себе код налогового органа.</summary>
    public interface IFnsReportMriCodeExistanceChecker
    {
        /// <summary>
        /// Checks that the report still contains the tax authority code.
        /// </summary>
        void Check([NotNull] LandaNexFnsDocument fnsDocument);
    }
}
