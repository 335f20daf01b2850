/*
 * Loads the finished server check of an FNS-534 report and stores it. LoadAndSave finds the DC's
 * pending async task and gets a completed check task, either from the job or by requesting one. It
 * passes that task, with an API checker built for the job's account, to the base class's
 * LoadAndSaveInternal. It then removes the async task and submits finish and protocol metrics. A
 * check that is not ready, a missing warrant and a failed check all throw, and the last two carry
 * an action that resets the DC.
 */
using System;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public class Fns534ReportCheckResultRetriever : Fns534CheckResultRetriever<IFns534ReportDC>, IFns534ReportCheckResultRetriever
    {
        public Fns534ReportCheckResultRetriever(IAsyncTasksManager asyncTasksManager, IWebTransportFactory webTransportFactory,
                                                IFns534ReportManager fnsReportManager, IDocumentsContentsUpdater<IFns534ReportDC> documentsContentsUpdater,
                                                ICheckResultsSaver checkResultsSaver, ICheckResultsWarrantValidator checkResultsWarrantValidator,
                                                IDCStatusUpdater<IFns534ReportDC> dcStatusUpdater, IAsyncCheckTaskRequester asyncCheckTaskRequester,
                                                ICheckDCMetricsSender metricsSender)
            : base(fnsReportManager, documentsContentsUpdater, checkResultsSaver, checkResultsWarrantValidator, dcStatusUpdater)
        {
            this.asyncTasksManager = asyncTasksManager;
            this.webTransportFactory = webTransportFactory;
            this.asyncCheckTaskRequester = asyncCheckTaskRequester;
            this.metricsSender = metricsSender;
        }

        /// <summary>
        /// The async task is removed and metrics are sent only after LoadAndSaveInternal returns.
        /// Any exception before that point leaves the task registered and sends no metrics.
        /// </summary>
        public void LoadAndSave(IFns534ReportDC dc, RequestFnsCheckResultJob loadCheckResultJob)
        {
            var asyncTask = GetAsyncTask(dc);
            var checker = webTransportFactory.CreateExternApiV2Service(loadCheckResultJob.Account).Fns534ReportDocflowChecker;
            var completedCheckTask = GetCompletedCheckTask(loadCheckResultJob, asyncTask, dc);
            LoadAndSaveInternal(dc, completedCheckTask, checker, true);
            asyncTasksManager.Remove(asyncTask);
            metricsSender.TrySubmitForFinish(dc, completedCheckTask);
            metricsSender.TrySubmitProtocolsMetrics(dc, completedCheckTask);
        }

        /// <summary>
        /// This is the same string as Fns534ReportDocumentsContentsUpdater.TargetWarrantType.
        /// </summary>
        public override string WarrantDocumentType
        {
            get { return "urn:document:fns534-report-warrant"; }
        }

        /// <summary>
        /// Throws when no async task is registered for the DC, for instance after a successful
        /// LoadAndSave or ResetDcOnFailedCheck has already removed it.
        /// </summary>
        private AsyncTask GetAsyncTask(IFnsReportDC dc)
        {
            var asyncTask = asyncTasksManager.FindFor(dc);
            if (asyncTask == null)
                throw new ApplicationException("Не найдено задание на проверку отчета.");
            return asyncTask;
        }

        /// <summary>
        /// If the job carries no CheckTask, the task is requested again through the async task. A
        /// task that is still executing throws a plain ApplicationException with no reset action.
        /// The warrant check and the failure check both run after ValidateState, and both are given
        /// the reset action.
        /// </summary>
        private CheckTask GetCompletedCheckTask(RequestFnsCheckResultJob loadCheckResultJob, AsyncTask asyncTask, IFns534ReportDC dc)
        {
            var checkTask = loadCheckResultJob.CheckTask ?? asyncCheckTaskRequester.Request(asyncTask);
            if (checkTask.IsExecuting)
                throw new ApplicationException("Результаты проверки еще не готовы.");
            checkTask.ValidateState(false);
            // When the action runs, it takes its managers from the container it is given, not from
            // this instance's fields.
            Action<ISessionContainer> resetDcOnFailedCheckAction = container => ResetDcOnFailedCheck(container, dc, asyncTask);
            ThrowIfWarrantNotFound(checkTask, dc.Organization, resetDcOnFailedCheckAction);
            if (checkTask.IsFailed)
                throw new ProcessErrorAfterJobException(("При проверке отчета возникла ошибка. Попробуйте повторно отправить отчет на проверку. Ошибка сервера: " + checkTask.ErrorMessage).AddFinalDot(), resetDcOnFailedCheckAction);
            return checkTask;
        }

        /// <summary>
        /// Removes the CheckResultsPendingDocument, removes the async task and sets the status back
        /// to New. This matches the error text, which asks the user to send the report for checking
        /// again.
        /// </summary>
        private void ResetDcOnFailedCheck(ISessionContainer container, IFnsReportDC dc, AsyncTask asyncTask)
        {
            var asyncTasksManager = container.Get<IAsyncTasksManager>();
            var fns534ReportManager = container.Get<IFns534ReportManager>();
            fns534ReportManager.RemoveDocument<CheckResultsPendingDocument>(dc);
            asyncTasksManager.Remove(asyncTask);
            fns534ReportManager.ChangeStatus(dc, Fns534ReportDCStatus.New);
        }
        private readonly IAsyncTasksManager asyncTasksManager;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IAsyncCheckTaskRequester asyncCheckTaskRequester;
        private readonly ICheckDCMetricsSender metricsSender;
    }
}
