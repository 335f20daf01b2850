/*
 * Runs the check of an SFR report DC and stores its result. Execute creates a check task for the
 * DC and reports its start. If the task is still executing, it re-reads the task through the
 * woodpecker once. A task that is still executing after that becomes a CheckTimeoutException.
 * Otherwise the retriever loads and saves the check result, and finish and protocol metrics are
 * sent, in that order.
 */
using System;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking;
using TelnoVik.GARLENOR.LandaNex.Core.Service;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    /// <summary>
    /// Each call to Execute starts a new check task and handles its whole life cycle, so the
    /// instance keeps no per-call state between calls.
    /// </summary>
    public class CheckSfrReportTaskImpl : ICheckSfrReportTaskImpl
    {
        private readonly ICheckTasksFacadeAdapter checkTasksFacadeAdapter;
        private readonly ICheckTaskWoodpecker checkTaskWoodpecker;
        private readonly ISfrReportCheckResultRetriever sfrReportCheckResultRetriever;
        private readonly ICheckDCMetricsSender metricsSender;

        public CheckSfrReportTaskImpl([NotNull] ICheckTasksFacadeAdapter checkTasksFacadeAdapter,
                                      [NotNull] ICheckTaskWoodpecker checkTaskWoodpecker,
                                      [NotNull] ISfrReportCheckResultRetriever sfrReportCheckResultRetriever,
                                      [NotNull] ICheckDCMetricsSender metricsSender)
        {
            this.checkTasksFacadeAdapter = checkTasksFacadeAdapter ?? throw new ArgumentNullException(nameof(checkTasksFacadeAdapter));
            this.checkTaskWoodpecker = checkTaskWoodpecker ?? throw new ArgumentNullException(nameof(checkTaskWoodpecker));
            this.sfrReportCheckResultRetriever = sfrReportCheckResultRetriever ?? throw new ArgumentNullException(nameof(sfrReportCheckResultRetriever));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        /// <summary>
        /// Returns the same dc instance it was given, after the retriever has written the check
        /// result into it.
        /// </summary>
        public ISfrReportDC Execute(ISfrReportDC dc, IContentsHttpDownloader contentsHttpDownloader)
        {
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            if (contentsHttpDownloader == null)
            {
                throw new ArgumentNullException(nameof(contentsHttpDownloader));
            }

            // The start metric is sent right after creation, so it is recorded even when the check
            // later times out.
            var checkTask = checkTasksFacadeAdapter.CreateFor(dc);
            metricsSender.TrySubmitForStart(dc, checkTask);
            if (checkTask.IsExecuting)
            {
                // Only one waiting round is made. If the task returned by the woodpecker still
                // reports IsExecuting, the check is treated as timed out and neither results nor
                // finish metrics are produced.
                checkTask = TryToWaitWhenReady(dc, checkTask);
                if (checkTask.IsExecuting)
                {
                    throw new CheckTimeoutException();
                }
            }

            // The result is saved before the finish metrics are sent, so those metrics describe a
            // check whose result has already been stored.
            sfrReportCheckResultRetriever.LoadAndSave(dc, checkTask, contentsHttpDownloader, false);
            metricsSender.TrySubmitForFinish(dc, checkTask);
            metricsSender.TrySubmitProtocolsMetrics(dc, checkTask);

            return dc;
        }

        /// <summary>
        /// The lambda captures checkTask.Id, so each time the woodpecker invokes it, the task is
        /// fetched again by that id rather than reusing the stale object.
        /// </summary>
        private CheckTask TryToWaitWhenReady(ISfrReportDC dc, CheckTask checkTask)
        {
            return checkTaskWoodpecker.Get(() => checkTasksFacadeAdapter.GetFor(dc, checkTask.Id));
        }
    }
}
