/*
 * The SFR counterpart of ICheckResultsSaver stores check results through an ISfrReportDcManager
 * from a single report protocol, with no warrant protocol, and returns a LandaNexCheckResult.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public interface ISfrReportCheckResultsSaver
    {
        LandaNexCheckResult Save([NotNull] ISfrReportDC dc, [NotNull] ISfrReportDcManager sfrReportManager, [NotNull] byte[] reportProviderProtocol);
    }
}
