/*
 * Shows a fixed dialog that runs the update commands one after another on a BackgroundWorker
 * thread, started once the window has been shown. The constructor builds the command array once,
 * putting a backup command first unless passive. DoWork reports each command's index and
 * description before running it. The ProgressChanged handler then moves the bar and label. When
 * the work ends, WorkCompleted records Successful, passes any exception to exceptionEvent and
 * closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.Commands;
using TelnoVik.GARLENOR.LandaNex.Updater.Backup;
using TelnoVik.GARLENOR.LandaNex.Updater.Backup.Commands;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    /// <summary>
    /// Runs the update commands in the background while showing their progress, and closes when they end.
    /// Unless passive, the database is backed up first. Successful tells how it ended; a failure is handed
    /// to exceptionEvent before the window closes.
    /// </summary>
    public class UpdateForm : Form
    {
        public UpdateForm([NotNull] IBackupManager backupManager, [NotNull] ICommand[] commands, bool passive)
        {
            if(backupManager == null)
                throw new ArgumentNullException(nameof(backupManager));
            if(commands == null)
                throw new ArgumentNullException(nameof(commands));
            var allCommands = new List<ICommand>();
            if(!passive)
                allCommands.Add(new BackupCommand(backupManager));
            allCommands.AddRange(commands);
            this.commands = allCommands.ToArray();

            Text = "Обновление базы данных";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // There is no close box; the form closes itself from WorkCompleted once the work ends,
            // whether it succeeded or failed.
            ControlBox = false;
            ClientSize = new Size(420, 80);
            descriptionLabel = new Label {Location = new Point(12, 12), Size = new Size(396, 20), Text = "Подготовка к обновлению..."};
            // Maximum is the command count, and the reported values are command indexes, not
            // percents. With three commands the bar shows 0, 1 and 2 before each command and 3 at
            // the end.
            progressBar = new ProgressBar {Location = new Point(12, 40), Size = new Size(396, 23), Maximum = this.commands.Length};
            Controls.Add(descriptionLabel);
            Controls.Add(progressBar);

            worker = new BackgroundWorker {WorkerReportsProgress = true};
            worker.DoWork += DoWork;
            worker.ProgressChanged += (sender, args) =>
                {
                    progressBar.Value = args.ProgressPercentage;
                    descriptionLabel.Text = (string)args.UserState;
                };
            worker.RunWorkerCompleted += WorkCompleted;
            // Starting from Shown rather than the constructor lets the window appear before the
            // work begins.
            Shown += (sender, args) => worker.RunWorkerAsync();
        }

        public event ExceptionHandler exceptionEvent;

        public bool Successful { get; private set; }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            for(var i = 0; i < commands.Length; i++)
            {
                // Reported before Execute, so the label names the command now running; a null
                // description shows as empty text.
                worker.ReportProgress(i, commands[i].Description ?? string.Empty);
                logger.Info("Выполнение: " + commands[i].Description);
                // An exception stops the loop, so later commands never run, and the error reaches
                // WorkCompleted as e.Error.
                commands[i].Execute();
            }
            worker.ReportProgress(commands.Length, "Обновление завершено");
        }

        private void WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Set before Close, so a caller can read the outcome once the form has closed.
            Successful = e.Error == null;
            if(e.Error != null)
            {
                logger.Error("Ошибка обновления базы данных", e.Error);
                exceptionEvent?.Invoke(this, e.Error);
            }
            Close();
        }

        private readonly ICommand[] commands;
        private readonly BackgroundWorker worker;
        private readonly Label descriptionLabel;
        private readonly ProgressBar progressBar;

        private static readonly ILog logger = LogManager.GetLogger("Updater");
    }
}
