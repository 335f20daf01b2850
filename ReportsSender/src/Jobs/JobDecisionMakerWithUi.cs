/*
 * Asks the user, on the UI thread, what to do with a job that has failed. MakeDecisionImpl runs
 * GetJobDecisionInUiContext through the UI synchronization context; that method records the
 * attempt in a counter kept for this instance's lifetime, shows a modal decision form that offers
 * only what the job allows (execute, skip, cancel), and returns the form's choice. The dialog's
 * owner stays null until SetOwner is called.
 */
using System;
using System.Windows.Forms;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    public class JobDecisionMakerWithUi : JobDecisionMakerBase, IJobDecisionMakerWithUi
    {
        public JobDecisionMakerWithUi([NotNull] ISynchronizationContext uiContext, [NotNull] IJobErrorPresentationFactory jobErrorPresentationFactory, [NotNull] ReportsSender.Settings.CommonSettings.IReportsSenderSettingsProvider reportsSenderSettingsProvider)
        {
            this.uiContext = uiContext ?? throw new ArgumentNullException("uiContext");
            this.jobErrorPresentationFactory = jobErrorPresentationFactory ?? throw new ArgumentNullException("jobErrorPresentationFactory");
            this.reportsSenderSettingsProvider = reportsSenderSettingsProvider ?? throw new ArgumentNullException("reportsSenderSettingsProvider");
        }

        public void SetOwner(IWin32Window ownerWindow)
        {
            if (ownerWindow == null)
                throw new ArgumentNullException("ownerWindow");
            owner = ownerWindow;
        }

        protected override JobProcessDecision MakeDecisionImpl(IJob failedJob, Exception error)
        {
            // Cancel is returned if the delegate never assigns the variable. The result is read as
            // soon as Send returns, so the delegate must have finished by then.
            JobProcessDecision decision = JobProcessDecision.Cancel;
            uiContext.Send(new MethodInvoker(() => { decision = GetJobDecisionInUiContext(failedJob, error); }));
            return decision;
        }

        private JobProcessDecision GetJobDecisionInUiContext([NotNull] IJob failedJob, [NotNull] Exception error)
        {
            // Logged before the form is built, so the form sees a count that includes this
            // attempt.
            jobExecutionAttemptsCounter.Log(failedJob);
            using (var decisionForm = new JobProcessDecisionForm(failedJob, jobExecutionAttemptsCounter, jobErrorPresentationFactory, reportsSenderSettingsProvider, error,
                                                                 failedJob.CanExecute(), failedJob.CanSkip(), failedJob.CanCancel()))
            {
                decisionForm.ShowDialog(owner);
                // Read before the using block disposes the form.
                return decisionForm.JobProcessDecision;
            }
        }

        [CanBeNull]
        private IWin32Window owner;
        [NotNull]
        private readonly ISynchronizationContext uiContext;
        [NotNull]
        private readonly IJobErrorPresentationFactory jobErrorPresentationFactory;
        private readonly ReportsSender.Settings.CommonSettings.IReportsSenderSettingsProvider reportsSenderSettingsProvider;
        [NotNull]
        private readonly JobExecutionAttemptsCounter jobExecutionAttemptsCounter = new JobExecutionAttemptsCounter();
    }
}
