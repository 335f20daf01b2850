/*
 * Exception that carries the work item that failed along with its cause. ExtendedBackgroundWorker
 * reports FailedWork to its Failed handlers, and only logs when it is null.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Worker
{
	public class WorkFailException<T> : ApplicationException
	{
		public WorkFailException(T failedWork, Exception innerException)
			: base("Ошибка при выполнении задания", innerException)
		{
			this.failedWork = failedWork;
		}

		public T FailedWork { get { return failedWork; } }

		private readonly T failedWork;
	}
}
