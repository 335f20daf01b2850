/*
 * Loads check results for an ISfrReportDC from a CheckTask, fetching contents through an
 * IContentsHttpDownloader, and saves them.
 */
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public interface ISfrReportCheckResultRetriever
    {
        /// <summary>
        /// changeReadState is optional and is false when omitted.
        /// </summary>
        void LoadAndSave([NotNull] ISfrReportDC dc, [NotNull] CheckTask checkTask, [NotNull] IContentsHttpDownloader contentsHttpDownloader, bool changeReadState = false);
    }
}
