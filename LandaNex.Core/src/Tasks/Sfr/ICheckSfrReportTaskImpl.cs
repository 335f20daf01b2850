/*
 * Checks an ISfrReportDC using a caller-supplied IContentsHttpDownloader and returns a non-null
 * ISfrReportDC; the inputs are declared non-null too.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public interface ICheckSfrReportTaskImpl
    {
        [NotNull]
        ISfrReportDC Execute([NotNull] ISfrReportDC dc, [NotNull] IContentsHttpDownloader contentsHttpDownloader);
    }
}
