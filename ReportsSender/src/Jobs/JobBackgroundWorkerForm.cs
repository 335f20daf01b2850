/*
 * Shows the job queue of an IJobExecutionController and sends the user's stop or run choice back
 * to it. The controller's progress, completion and error callbacks update the list rows, the
 * progress bar and the action button. A JobChangedEvent refreshes a single row. errorsOfRun counts
 * errors between completions and decides whether a user-started run hides the window when it ends.
 * Rows find their job through the item's Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Jobs;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Job;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.ReportsSender.Gui.Questionnaires;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// The jobs window: the queue with each job's state, the progress of the run, and the errors
    /// met with what was decided about them. One button follows the controller's next action
    /// (stop, run, close). Closing the window by the user only hides it; the run goes on.
    /// All On* methods are called on the UI thread.
    /// </summary>
    public class JobBackgroundWorkerForm : Form, IEventSubscriber<JobChangedEvent>
    {
        public JobBackgroundWorkerForm([NotNull] IJobExecutionController jobExecutionController, [NotNull] MainForm mainForm,
                                       [NotNull] IQuestionnaireFormDisplayDetector questionnaireFormDisplayDetector, [NotNull] IQuestionnaireFormSingleton questionnaireFormSingleton,
                                       [NotNull] IRequestDocflowsMetricsSender requestDocflowsMetricsSender)
        {
            // Only the controller and the main form are kept; they are checked before the controls
            // are built.
            this.jobExecutionController = jobExecutionController ?? throw new ArgumentNullException("jobExecutionController");
            this.mainForm = mainForm ?? throw new ArgumentNullException("mainForm");
            InitializeComponent();
        }

        public void Show(JobFormTab tab)
        {
            // Any tab value other than Job opens the errors tab.
            tabControl.SelectedTab = tab == JobFormTab.Job ? jobsTab : errorsTab;
            UpdateActions();
            // The main form becomes the owner only when the window is shown from hidden; a visible
            // window is just brought forward.
            if(!Visible)
                Show(mainForm);
            Activate();
        }

        public void UpdateActions()
        {
            var actionType = jobExecutionController.GetActionType();
            // The click handler reads the action from Tag, so a click does what the button
            // currently shows.
            actionButton.Tag = actionType;
            // While stopping, the button is disabled, so a second stop request cannot be sent.
            actionButton.Enabled = actionType != JobFormActionType.atStopping;
            switch(actionType)
            {
            case JobFormActionType.atStop:
                actionButton.Text = "Остановить";
                break;
            case JobFormActionType.atGo:
                actionButton.Text = "Выполнить";
                break;
            case JobFormActionType.atStopping:
                actionButton.Text = "Остановка...";
                break;
            default:
                // atClose and any other action not listed above show "Закрыть".
                actionButton.Text = "Закрыть";
                break;
            }
        }

        /// <summary>
        /// A run the user started without errors hides the window; otherwise it stays to show what
        /// happened.
        /// </summary>
        public void OnWorkCompleted(bool isAutomaticWork)
        {
            progressBar.Value = 0;
            activeJobLabel.Text = "";
            UpdateActions();
            // Example: a user-started run with one error keeps the window open; with no errors it
            // hides. An automatic run never hides it.
            if(!isAutomaticWork && errorsOfRun == 0)
                Hide();
            // Reset after the check, so the next run counts from zero.
            errorsOfRun = 0;
        }

        public void OnProgressChanged([NotNull] ProgressChangedEventArgs args)
        {
            // A ProgressBar throws when Value is outside its range, so the maximum is kept at
            // least 1 and the index is clamped. With 0 jobs and index -1, Maximum is 1 and Value
            // is 0; with index 7 of 5 jobs, Value is 5.
            progressBar.Maximum = Math.Max(args.TotalJobsCount, 1);
            progressBar.Value = Math.Min(Math.Max(args.ActiveJobIndex, 0), progressBar.Maximum);
            activeJobLabel.Text = args.ActiveJob == null ? "" : args.ActiveJob.Text();
            UpdateActions();
        }

        public void OnJobCompleted([NotNull] IJob job)
        {
            UpdateJobItem(job);
        }

        public void OnJobFailedAndUserMadeDecision([NotNull] IJobErrorWithDecision jobError)
        {
            errorsOfRun++;
            // The three texts fill the job, error and decision columns, and the tooltip shows
            // because ShowItemToolTips is on.
            var item = new ListViewItem(new[] {jobError.Job.Text(), jobError.GetErrorText(), jobError.GetDecisionText()}) {ToolTipText = jobError.GetToolTipText()};
            errorsListView.Items.Add(item);
            UpdateJobItem(jobError.Job);
        }

        public void OnJobsChanged([NotNull] IList<IJob> jobs)
        {
            // BeginUpdate stops repainting during the rebuild. EndUpdate in finally turns painting
            // back on even if a job's Text throws.
            jobsListView.BeginUpdate();
            try
            {
                jobsListView.Items.Clear();
                jobsListView.Items.AddRange(jobs.Select(CreateJobItem).ToArray());
            }
            finally
            {
                jobsListView.EndUpdate();
            }
            UpdateActions();
        }

        void IEventSubscriber<JobChangedEvent>.OnEvent(JobChangedEvent anEvent)
        {
            UpdateJobItem(anEvent.Job);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close by the user is turned into a hide; other close reasons let the form
            // close.
            if(e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        private static ListViewItem CreateJobItem(IJob job)
        {
            // Sub-item 1 is the state column that UpdateJobItem rewrites; Tag holds the job it
            // belongs to.
            return new ListViewItem(new[] {job.Text(), job.State.ToString()}) {Tag = job};
        }

        private void UpdateJobItem(IJob job)
        {
            // Rows are matched by job Id rather than by reference, so another instance of the same
            // job updates its row. A job with no row is ignored.
            var item = jobsListView.Items.Cast<ListViewItem>().FirstOrDefault(i => ((IJob)i.Tag).Id == job.Id);
            if(item != null)
                item.SubItems[1].Text = job.State.ToString();
        }

        private void actionButton_Click(object sender, EventArgs e)
        {
            // atStopping has no case because the button is disabled in that state.
            switch((JobFormActionType)actionButton.Tag)
            {
            case JobFormActionType.atStop:
                jobExecutionController.CancelWork();
                break;
            case JobFormActionType.atGo:
                jobExecutionController.StartWork();
                break;
            case JobFormActionType.atClose:
                Hide();
                break;
            }
            // The controller's state has changed, so the button is refreshed right away.
            UpdateActions();
        }

        /// <summary>
        /// WinForms docks the last added control first. So the bottom panel takes the bottom, the
        /// label the top, the progress bar sits under the label, and the tabs, added first, fill
        /// what is left.
        /// </summary>
        private void InitializeComponent()
        {
            Text = "Выполнение заданий";
            ClientSize = new Size(560, 360);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            activeJobLabel = new Label {Dock = DockStyle.Top, Height = 20};
            progressBar = new ProgressBar {Dock = DockStyle.Top, Height = 18};
            jobsListView = new ListView {Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true};
            jobsListView.Columns.Add("Задание", 400);
            jobsListView.Columns.Add("Состояние", 130);
            errorsListView = new ListView {Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, ShowItemToolTips = true};
            errorsListView.Columns.Add("Задание", 200);
            errorsListView.Columns.Add("Ошибка", 220);
            errorsListView.Columns.Add("Решение", 110);
            jobsTab = new TabPage("Задания");
            jobsTab.Controls.Add(jobsListView);
            errorsTab = new TabPage("Ошибки");
            errorsTab.Controls.Add(errorsListView);
            tabControl = new TabControl {Dock = DockStyle.Fill};
            tabControl.TabPages.Add(jobsTab);
            tabControl.TabPages.Add(errorsTab);
            actionButton = new Button {Dock = DockStyle.Right, Width = 120};
            actionButton.Click += actionButton_Click;
            var bottomPanel = new Panel {Dock = DockStyle.Bottom, Height = 32, Padding = new Padding(4)};
            bottomPanel.Controls.Add(actionButton);

            Controls.Add(tabControl);
            Controls.Add(progressBar);
            Controls.Add(activeJobLabel);
            Controls.Add(bottomPanel);
        }

        private readonly IJobExecutionController jobExecutionController;
        private readonly MainForm mainForm;
        /// <summary>
        /// Errors met since the last OnWorkCompleted.
        /// </summary>
        private int errorsOfRun;
        private Label activeJobLabel;
        private ProgressBar progressBar;
        private TabControl tabControl;
        private TabPage jobsTab;
        private TabPage errorsTab;
        private ListView jobsListView;
        private ListView errorsListView;
        private Button actionButton;
    }
}
