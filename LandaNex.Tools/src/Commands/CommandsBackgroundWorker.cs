/*
 * Background worker for commands tied to a form. It keeps the form from closing while busy, and on
 * a cancel request or a failed command it sets that command's OnStopping flag before asking the
 * base worker to cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Tools.Worker;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Commands
{
    public class CommandsBackgroundWorker : ExtendedBackgroundWorker<ICommand>
    {
        public CommandsBackgroundWorker(Form form, CommandWorkerQueue commandWorkerQueue, IWorkerProcessor<ICommand> workerProcessor)
            : base(form, commandWorkerQueue, workerProcessor)
        {
            form.Closing += Form_Closing;
        }

        public void CancelAsync()
        {
            // Marks the running command as stopping before asking the worker to cancel.
            Stop(WorkerQueue.GetActiveWork());
        }

        protected override void Failed(ICommand command, Exception exception)
        {
            Stop(command);
        }

        private void Form_Closing(object sender, CancelEventArgs e)
        {
            // Setting Cancel to IsBusy keeps the form open while a command runs and lets it close
            // once the worker is idle.
            e.Cancel = IsBusy;
        }

        private void Stop(ICommand command)
        {
            // With no active command, only the base cancellation is requested.
            if (command != null)
                command.OnStopping = true;
            base.CancelAsync();
        }
    }
}
