/*
 * Runs the remote check of a submission DC. It obtains a check task for the DC and, if that task
 * is still executing, waits for it through the polling helper. It then loads and saves the check
 * results and sends finish and protocol metrics. Start metrics are sent before any waiting.
 */
using System;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking;
using TelnoVik.GARLENOR.LandaNex.Core.Service;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking
{
    public class CheckFns534SubmissionTaskImpl : ICheckFns534SubmissionTaskImpl
    {
        public CheckFns534SubmissionTaskImpl(
            [NotNull] ICheckTasksFacadeAdapter checkTasksFacadeAdapter,
            [NotNull] ICheckTaskWoodpecker checkTaskWoodpecker,
            [NotNull] IFns534SubmissionCheckResultRetriever submissionCheckResultRetriever,
            [NotNull] ICheckDCMetricsSender metricsSender)
        {
            this.checkTasksFacadeAdapter = checkTasksFacadeAdapter ?? throw new ArgumentNullException(nameof(checkTasksFacadeAdapter));
            this.checkTaskWoodpecker = checkTaskWoodpecker ?? throw new ArgumentNullException(nameof(checkTaskWoodpecker));
            this.submissionCheckResultRetriever = submissionCheckResultRetriever ?? throw new ArgumentNullException(nameof(submissionCheckResultRetriever));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        public IFns534SubmissionDC DoExecute(IAccount account, IFns534SubmissionDC dc,
            IExternDocflowApiV2Checker docflowChecker)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }
            if (docflowChecker == null)
            {
                throw new ArgumentNullException(nameof(docflowChecker));
            }

            // The task that CreateFor returns may already be finished, in which case no waiting
            // happens.
            var task = checkTasksFacadeAdapter.CreateFor(dc);
            metricsSender.TrySubmitForStart(dc, task);
            if (task.IsExecuting)
            {
                // The waited result replaces the local task, so the checks below and the later
                // steps see its latest state.
                task = TryToWaitWhenReady(dc, task);
                if (task.IsExecuting)
                {
                    // A task still executing after the wait ends the run here, and neither results
                    // nor finish metrics are sent.
                    throw new CheckTimeoutException();
                }
            }

            submissionCheckResultRetriever.LoadAndSave(dc, task, docflowChecker, false);
            // Finish and protocol metrics follow LoadAndSave, so they are skipped if saving the
            // results throws.
            metricsSender.TrySubmitForFinish(dc, task);
            metricsSender.TrySubmitProtocolsMetrics(dc, task);
            return dc;
        }

        private CheckTask TryToWaitWhenReady(IFns534SubmissionDC dc, CheckTask checkTask)
        {
            // Each poll refetches the task by its id. How often and for how long polling happens
            // is decided by the woodpecker.
            return checkTaskWoodpecker.Get(() => checkTasksFacadeAdapter.GetFor(dc, checkTask.Id));
        }

        private readonly ICheckTasksFacadeAdapter checkTasksFacadeAdapter;
        private readonly ICheckTaskWoodpecker checkTaskWoodpecker;
        private readonly IFns534SubmissionCheckResultRetriever submissionCheckResultRetriever;
        private readonly ICheckDCMetricsSender metricsSender;
    }
}
