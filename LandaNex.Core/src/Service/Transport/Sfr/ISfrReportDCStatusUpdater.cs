/*
 * Updates an SFR report container's status from either a docflow model or a check result; only the
 * docflow overload requires its second argument to be non-null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr
{
    public interface ISfrReportDCStatusUpdater
    {
        void Update([NotNull] ISfrReportDC sfrDc, [NotNull] LandaNexDocflow docflow);

        void Update([NotNull] ISfrReportDC sfrDc, LandaNexCheckResult checkResult);
    }
}
