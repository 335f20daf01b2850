/*
 * Builds the error dialog in code. It makes a presentation from the exception, shows the job's
 * text with its attempt count, and lists the presentation's texts. Each of the four buttons
 * records its decision and closes the dialog with OK, and the caller reads JobProcessDecision
 * afterwards. When auto-clicks are on, Load schedules a delayed click on one button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Gui;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations;
using TelnoVik.GARLENOR.ReportsSender.Settings.CommonSettings;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// Tells the user why a job failed and asks whether it is retried, skipped, cancelled, or the
    /// whole run stopped. Closing the window stops the run. With auto-clicks enabled the dialog
    /// answers by itself after the pause: skip where the job allows it, otherwise stop.
    /// </summary>
    public class JobProcessDecisionForm : Form
    {
        public JobProcessDecisionForm([NotNull] IJob failedJob, [NotNull] JobExecutionAttemptsCounter jobExecutionAttemptsCounter, [NotNull] IJobErrorPresentationFactory jobErrorPresentationFactory,
                                      [NotNull] IReportsSenderSettingsProvider reportsSenderSettingsProvider, [NotNull] Exception error, bool canRetry, bool canSkip, bool canCancel)
        {
            // The settings are read once, so a change made while the dialog is open has no effect
            // on it.
            autoClicksSettings = reportsSenderSettingsProvider.Settings.JobFormAutoClicksSettings;
            var presentation = jobErrorPresentationFactory.Create(error);

            // Only a null title is replaced; an empty title is kept.
            Text = presentation.TitleMessage ?? "Ошибка при выполнении задания";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 260);

            var jobLabel = new Label
                {
                    Text = string.Format("Задание: {0}. Попытка выполнения: {1}.", failedJob.Text(), jobExecutionAttemptsCounter.GetAttemptsCount(failedJob)),
                    Location = new Point(10, 10), Size = new Size(500, 35)
                };
            var messageBox = new TextBox
                {
                    Text = JoinLines(presentation.ErrorMessage, presentation.Comment, presentation.Description),
                    Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical,
                    Location = new Point(10, 50), Size = new Size(500, 160)
                };
            // Buttons 115 wide placed at x 10, 135, 260 and 385 leave 10-pixel gaps: 10 + 115 + 10
            // = 135.
            retryButton = CreateButton("Повторить", JobProcessDecision.Retry, canRetry, 10);
            skipButton = CreateButton("Пропустить", JobProcessDecision.Skip, canSkip, 135);
            cancelButton = CreateButton("Отменить", JobProcessDecision.Cancel, canCancel, 260);
            // Stop is always enabled, so there is always a way out and always a target for the
            // auto-click.
            stopButton = CreateButton("Остановить", JobProcessDecision.Stop, true, 385);
            Controls.AddRange(new Control[] {jobLabel, messageBox, retryButton, skipButton, cancelButton, stopButton});
            Load += OnFormLoad;
        }

        /// <summary>
        /// Stop until a button is pressed.
        /// </summary>
        public JobProcessDecision JobProcessDecision { get; private set; } = JobProcessDecision.Stop;

        private ButtonAutoClick CreateButton(string text, JobProcessDecision decision, bool enabled, int left)
        {
            var button = new ButtonAutoClick {Text = text, Enabled = enabled, Location = new Point(left, 222), Size = new Size(115, 28)};
            button.Click += (sender, args) =>
                {
                    // The decision is set before DialogResult, because setting DialogResult closes
                    // the modal dialog and the caller then reads the decision.
                    JobProcessDecision = decision;
                    DialogResult = DialogResult.OK;
                };
            return button;
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            if(!autoClicksSettings.Enabled)
                return;
            var formButtonClicker = new FormButtonClicker(this);
            // Retry and Cancel are never chosen automatically. A disabled Skip falls back to Stop.
            var button = skipButton.Enabled ? skipButton : stopButton;
            formButtonClicker.CreateButtonClicker(button).PerformPendingClick(autoClicksSettings.Pause);
        }

        private static string JoinLines(params string[] lines)
        {
            // For example, "Timeout", null and "Check network" give "Timeout", a blank line, then
            // "Check network". When all three are null or empty, the result is an empty string.
            return string.Join(Environment.NewLine + Environment.NewLine, Array.FindAll(lines, line => !string.IsNullOrEmpty(line)));
        }

        private readonly JobFormAutoClicksSettings autoClicksSettings;
        private readonly ButtonAutoClick retryButton;
        private readonly ButtonAutoClick skipButton;
        private readonly ButtonAutoClick cancelButton;
        private readonly ButtonAutoClick stopButton;
    }
}
