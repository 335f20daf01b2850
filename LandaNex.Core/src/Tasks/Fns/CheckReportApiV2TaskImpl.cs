/*
 * Runs one FNS 534 report check and decides, by policy, whether to finish it now or leave it for
 * later. It rejects reports larger than the configured CheckLimit, creates a check task for the DC
 * and sends a start metric. A check that is still executing may be waited on. If it stays
 * unfinished, it either throws under AbsolutelySync or marks the DC as awaiting results and
 * returns a new AsyncTask. A finished check has its results loaded and saved, then finish and
 * protocol metrics are sent, and the method returns null.
 */
using System;

using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class CheckReportApiV2TaskImpl : ICheckReportApiV2TaskImpl
    {
        public CheckReportApiV2TaskImpl([NotNull] IKELiteCoreSettings landaNexCoreSettings,
                                        [NotNull] IFns534ReportManager dcManager,
                                        [NotNull] IAsyncTasksManager asyncTasksManager,
                                        [NotNull] ICheckTasksFacadeAdapter checkTasksFacadeAdapter,
                                        [NotNull] IFns534ReportCheckResultRetriever fnsCheckResultRetriever,
                                        [NotNull] ICheckTaskWoodpecker checkTaskWoodpecker,
                                        [NotNull] ICheckDCMetricsSender metricsSender)
        {
            this.landaNexCoreSettings = landaNexCoreSettings ?? throw new ArgumentNullException(nameof(landaNexCoreSettings));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.asyncTasksManager = asyncTasksManager ?? throw new ArgumentNullException(nameof(asyncTasksManager));
            this.checkTasksFacadeAdapter = checkTasksFacadeAdapter ?? throw new ArgumentNullException(nameof(checkTasksFacadeAdapter));
            this.fnsCheckResultRetriever = fnsCheckResultRetriever ?? throw new ArgumentNullException(nameof(fnsCheckResultRetriever));
            this.checkTaskWoodpecker = checkTaskWoodpecker ?? throw new ArgumentNullException(nameof(checkTaskWoodpecker));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        public AsyncTask DoExecute(IAccount account,
                                   IFns534ReportDC dc,
                                   IExternDocflowApiV2Checker docflowChecker,
                                   CheckAsyncPolicy asyncPolicy)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(docflowChecker == null)
                throw new ArgumentNullException(nameof(docflowChecker));

            var report = dc.GetReport();
            // The size guard runs before any check task is created, so an oversized report starts
            // nothing. A report equal to the limit passes: with CheckLimit 1000, a 1000-byte
            // report is checked and a 1001-byte one throws.
            if(report.ContentLength > landaNexCoreSettings.CheckLimit)
                throw new ApplicationException("Невозможно проверить документ. Файл слишком большой.");

            var checkTask = checkTasksFacadeAdapter.CreateFor(dc);
            // The start metric is sent right after creation and before any waiting, so it has
            // already been sent even if the wait later ends in CheckTimeoutException.
            metricsSender.TrySubmitForStart(dc, checkTask);

            if(checkTask.IsExecuting)
            {
                // Every policy except AbsolutelyAsync waits here, and the result is re-read below.
                if(asyncPolicy != CheckAsyncPolicy.AbsolutelyAsync)
                {
                    checkTask = TryToWaitWhenReady(dc, checkTask);
                }

                //проверка еще не готова -> добавим асинхронное задание
                if(checkTask.IsExecuting)
                {
                    // Under AbsolutelySync an unfinished check is an error. The caller gets
                    // CheckTimeoutException, and neither a pending document nor an async task is
                    // created.
                    if(asyncPolicy == CheckAsyncPolicy.AbsolutelySync)
                    {
                        throw new CheckTimeoutException();
                    }

                    // The pending marker and CheckProcessing status are set before the async task
                    // is created. The async task stores checkTask.Id, so a later request for the
                    // check's state targets this same check.
                    AddCheckResultsPendingDocument(dc);
                    return asyncTasksManager.Create(account, dc, checkTask.Id);
                }
            }

            // Reached when the check was already done at creation or finished during the wait.
            fnsCheckResultRetriever.LoadAndSave(dc, checkTask, docflowChecker, false);
            metricsSender.TrySubmitForFinish(dc, checkTask);
            metricsSender.TrySubmitProtocolsMetrics(dc, checkTask);

            return null;
        }

        /// <summary>
        /// Hands the woodpecker a function that re-reads this check by id. The caller checks
        /// IsExecuting again on what comes back, because the returned task may still be running.
        /// </summary>
        private CheckTask TryToWaitWhenReady(IFns534ReportDC dc, CheckTask checkTask)
        {
            return checkTaskWoodpecker.Get(() => checkTasksFacadeAdapter.GetFor(dc, checkTask.Id));
        }

        /// <summary>
        /// Removes any existing CheckResultsPendingDocument before adding a new one with a new Guid
        /// and zero-byte content, then sets the DC status to CheckProcessing.
        /// </summary>
        private void AddCheckResultsPendingDocument(IFns534ReportDC dc)
        {
            dcManager.RemoveDocument<CheckResultsPendingDocument>(dc);
            dcManager.AddDocument(new DocumentProxy(Guid.NewGuid(), new byte[0]),
                                  content => new CheckResultsPendingDocument(dc, content));
            dcManager.ChangeStatus(dc, Fns534ReportDCStatus.CheckProcessing);
        }

        private readonly IKELiteCoreSettings landaNexCoreSettings;
        private readonly IFns534ReportManager dcManager;
        private readonly IAsyncTasksManager asyncTasksManager;
        private readonly ICheckTasksFacadeAdapter checkTasksFacadeAdapter;
        private readonly IFns534ReportCheckResultRetriever fnsCheckResultRetriever;
        private readonly ICheckTaskWoodpecker checkTaskWoodpecker;
        private readonly ICheckDCMetricsSender metricsSender;
    }
}
