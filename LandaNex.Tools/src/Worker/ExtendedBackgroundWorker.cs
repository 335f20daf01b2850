/*
 * Runs queued work items on a BackgroundWorker thread and passes each stage to an IWorkerProcessor
 * on the form's UI thread. OnDoWork prepares the queue, loops while it has items, and runs one
 * unit per pass with Before and After callbacks. It records the outcome in completedState, which
 * OnRunWorkerCompleted hands to the processor's Completed. A failing unit is logged and reported
 * but does not stop the loop; only cancellation does.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Worker
{
	public abstract class ExtendedBackgroundWorker<T> : BackgroundWorker where T : class
	{
		protected ExtendedBackgroundWorker(Form form,
			IWorkerQueue<T> workerQueue,
			IWorkerProcessor<T> workerProcessor)
		{
			this.form = form;
			this.workerQueue = workerQueue;
			this.workerProcessor = workerProcessor;
			WorkerReportsProgress = true;
			WorkerSupportsCancellation = true;
		}

		public void Run()
		{
			// A second Run while the worker is busy is ignored, rather than raising the
			// InvalidOperationException that RunWorkerAsync would throw.
			if(IsBusy)
				return;
			RunWorkerAsync();
		}

		protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
		{
			// e.Error is set only when an exception escapes OnDoWork, for instance from
			// PrepareStart or HasItems. In that case RunWorkerCompleted handlers and Completed are
			// never reached.
			if(e.Error != null)
				throw new ApplicationException("Неизвестная ошибка при выполнении команды", e.Error);
			base.OnRunWorkerCompleted(e);
			InvokeSafely(new CompletedDelegate(workerProcessor.Completed), new object[] {completedState});
		}

		protected override void OnDoWork(DoWorkEventArgs e)
		{
			workerQueue.PrepareStart();

			while(workerQueue.HasItems())
			{
				if(CancellationPending)
				{
					e.Cancel = true;
					break;
				}

				try
				{
					workerQueue.ExecuteActiveWork(work => InvokeSafely(new WorkDelegate(workerProcessor.Before), new object[] {work}),
						(work, result) => InvokeSafely(new ProcessResultDelegate(workerProcessor.After), new[] {work, result}));
					// Checked again after the unit, so a cancel requested during it is reported as
					// Canceled instead of Successful.
					if(CancellationPending)
					{
						e.Cancel = true;
						completedState = CompletedState.Canceled;
						break;
					}
					completedState = CompletedState.Successful;
				}
				catch(WorkFailException<T> ex)
				{
					T actualFailedWork = ex.FailedWork;
					completedState = CompletedState.Failed;
					if(actualFailedWork != null)
					{
						log.Error(String.Format("Ошибка при выполнении {0}.", actualFailedWork.GetType()), ex.InnerException);
						InvokeSafely(new FailedDelegate(Failed), actualFailedWork, ex.InnerException);
						InvokeSafely(new FailedDelegate(workerProcessor.Failed), actualFailedWork, ex.InnerException);
					}
					else
					{
						log.Error("Ошибка при выполнении задания.", ex.InnerException);
					}
				}
				catch(Exception e2)
				{
					completedState = CompletedState.Failed;
					log.Error("Ошибка при выполнении задания.", e2);
				}
			}
			workerQueue.PrepareFinish();
		}

		protected abstract void Failed(T work, Exception exception);

		protected IWorkerQueue<T> WorkerQueue
		{
			get { return workerQueue; }
		}

		private void InvokeSafely(Delegate method, params object[] args)
		{
			if(form.InvokeRequired)
				form.Invoke(method, args);
			else
				method.DynamicInvoke(args);
		}

		private readonly Form form;

		private readonly IWorkerProcessor<T> workerProcessor;
		private readonly IWorkerQueue<T> workerQueue;
		private CompletedState completedState;

		private delegate void CompletedDelegate(CompletedState completedState);

		private delegate void FailedDelegate(T work, Exception exception);

		private delegate void ProcessResultDelegate(T work, object result);

		private delegate void WorkDelegate(T work);

		private static readonly ILog log = LogManager.GetLogger(string.Empty);
	}
}
