/*
 * Runs the SFR check. It resolves the job's circulation through the SFR manager, builds a content
 * downloader for the job's account, and hands both to the injected implementation, whose return
 * value becomes the task result.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class CheckSfrReportTask : Task
    {
        private readonly ISfrReportDcManager dcManager;
        private readonly ICheckSfrReportTaskImpl checkSfrReportTaskImpl;
        private readonly IContentsHttpDownloaderFactory contentsHttpDownloaderFactory;

        public CheckSfrReportTask([NotNull] ISfrReportDcManager dcManager,
                                  [NotNull] ICheckSfrReportTaskImpl checkSfrReportTaskImpl,
                                  [NotNull] IContentsHttpDownloaderFactory contentsHttpDownloaderFactory)
        {
            // All three dependencies are required, so a null one fails at construction rather than
            // later inside DoExecute.
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.checkSfrReportTaskImpl = checkSfrReportTaskImpl ?? throw new ArgumentNullException(nameof(checkSfrReportTaskImpl));
            this.contentsHttpDownloaderFactory = contentsHttpDownloaderFactory ?? throw new ArgumentNullException(nameof(contentsHttpDownloaderFactory));
        }

        protected override object DoExecute(IJob job)
        {
            // A job that does not implement IDCJob makes this cast throw InvalidCastException.
            var dc = ((IDCJob)job).GetDC<Data.DocumentCirculations.SfrReport.ISfrReportDC>(dcManager);
            var account = job.GetAccount();
            // A new downloader is created on each execution, bound to the account of this job.
            var contentsDownloader = contentsHttpDownloaderFactory.CreateFor(account);

            return checkSfrReportTaskImpl.Execute(dc, contentsDownloader);
        }
    }
}
