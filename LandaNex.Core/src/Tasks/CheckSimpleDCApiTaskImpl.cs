/*
 * Runs a check of a document circulation's main document through the docflow API v2 and stores
 * what it finds. DoExecute starts the check without attachments, and if the remote task is still
 * executing it hands a lambda that fetches the task by its link to the woodpecker. A task that is
 * still executing after that ends in a CheckTimeoutException. A finished task's protocols are
 * loaded and saved, and metrics are submitted at start, at finish and for the protocols.
 */
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking;
using TelnoVik.GARLENOR.LandaNex.Core.Service;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class CheckSimpleDCApiTaskImpl<TDC> : ICheckSimpleDCApiTaskImpl<TDC>
        where TDC : IDCWithMainDocument
    {
        private readonly IDCAsyncChecker<TDC> asyncChecker;
        private readonly IDCCheckResultRetriever<TDC> checkResultRetriever;
        private readonly ICheckTaskWoodpecker checkTaskWoodpecker;
        private readonly ICheckDCMetricsSender metricsSender;

        public CheckSimpleDCApiTaskImpl(IDCAsyncChecker<TDC> asyncChecker, IDCCheckResultRetriever<TDC> checkResultRetriever, ICheckTaskWoodpecker checkTaskWoodpecker, ICheckDCMetricsSender metricsSender)
        {
            this.asyncChecker = asyncChecker;
            this.checkResultRetriever = checkResultRetriever;
            this.checkTaskWoodpecker = checkTaskWoodpecker;
            this.metricsSender = metricsSender;
        }

        public TDC DoExecute(TDC dc, IAccount account, IExternDocflowApiV2Checker docflowApiV2Checker)
        {
            var checkTask = asyncChecker.StartCheck(account, dc, docflowApiV2Checker, checkAttachments: false);
            metricsSender.TrySubmitForStart(dc, checkTask);

            if (checkTask.IsExecuting)
            {
                // The link is copied into a local before checkTask is reassigned, so the lambda
                // keeps fetching the task that was started.
                var taskLinkHref = checkTask.TaskLinkHref;
                checkTask = checkTaskWoodpecker.Get(() => RequestCheckTask(docflowApiV2Checker, taskLinkHref, dc));
                if (checkTask.IsExecuting)
                    throw new CheckTimeoutException();
            }

            // With changeReadState false, the retriever leaves the DC's read state unchanged.
            checkResultRetriever.LoadAndSave(dc, checkTask, docflowApiV2Checker, changeReadState: false);

            metricsSender.TrySubmitForFinish(dc, checkTask);
            metricsSender.TrySubmitProtocolsMetrics(dc, checkTask);

            return dc;
        }

        /// <summary>
        /// Virtual so a subclass can change how the task is fetched; this version ignores dc and
        /// asks only by link.
        /// </summary>
        protected virtual CheckTask RequestCheckTask(IExternDocflowApiV2Checker docflowChecker, string taskLinkHref, TDC dc)
        {
            return docflowChecker.GetCheckTaskByTaskLinkHref(taskLinkHref);
        }
    }
}
