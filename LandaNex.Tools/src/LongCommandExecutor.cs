/*
 * Runs one command at a time on a BackgroundWorker and reports each run through exactly one of
 * Completed, ErrorOccured or Cancelled, raised from RunWorkerCompleted. DoWork records its thread
 * so Cancel can abort it. It also catches failures itself and passes the exception on as the
 * result. The events start with empty handlers so they can be raised without null checks.
 */
using System;
using System.ComponentModel;
using System.Threading;
using TelnoVik.GARLENOR.LandaNex.Tools.Commands;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class LongCommandExecutor<TResult> : ILongCommandExecutor<TResult>
    {
        public event Action<TResult> Completed = delegate{};
        public event Action<Exception> ErrorOccured = delegate{};
        public event Action Cancelled = delegate{};

        public LongCommandExecutor()
        {
            backgroundWorker = new BackgroundWorker
                                   {
                                       WorkerSupportsCancellation = true
                                   };
            backgroundWorker.DoWork += DoWork;
            backgroundWorker.RunWorkerCompleted += OnCompleted;
        }

        public void Run(ICommandWithResult<TResult> command)
        {
            // BackgroundWorker throws if a run is already in progress.
            backgroundWorker.RunWorkerAsync(command);
        }

        public void Cancel()
        {
            lock (threadLock)
            {
                if (backgroundWorker.IsBusy && thread != null)
                {
                    thread.Abort();
                }
                // Cleared so that a second Cancel does not abort again.
                thread = null;
            }
        }

        public bool IsBusy { get { return backgroundWorker.IsBusy; } }

        private void DoWork(object sender, DoWorkEventArgs eventArgs)
        {
            lock (threadLock)
                thread = Thread.CurrentThread;
            try
            {
                try
                {
                    var command = (ICommandWithResult<TResult>)eventArgs.Argument;
                    command.Execute();
                    if(command.OnStopping)
                        eventArgs.Cancel = true;
                    eventArgs.Result = command.Result;
                }
                catch (ThreadAbortException)
                {
                    // ResetAbort stops the abort so the worker ends normally, and Cancel marks the
                    // run as cancelled.
                    Thread.ResetAbort();
                    eventArgs.Cancel = true;
                }
                catch (Exception e)
                {
                    eventArgs.Result = e;
                }
                lock (threadLock)
                    thread = null;
            }
            catch (ThreadAbortException)
            {
                // Handles an abort that lands outside the inner try, such as while thread is being
                // cleared, in the same way.
                Thread.ResetAbort();
                eventArgs.Cancel = true;
            }
        }

        private void OnCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Order matters: reading Result throws when Error is set or the run was cancelled, so
            // both are checked first.
            if (e.Error != null)
            {
                ErrorOccured(e.Error);
                return;
            }
            if (e.Cancelled)
            {
                Cancelled();
                return;
            }
            var resultException = e.Result as Exception;
            if (resultException != null)
            {
                ErrorOccured(resultException);
                return;
            }
            Completed((TResult) e.Result);
        }

        private readonly BackgroundWorker backgroundWorker;
        private Thread thread;
        private readonly object threadLock = new object();
    }
}
