using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Executes jobs with before and after events.
    /// </summary>
    public interface IJobExecutor
    {
        event Action<IJob, CancelEventArgs> Before;
        event Action<IJob, object> After;

        /// <summary>
        /// Исполняет задание, возвращает результат исполнения
        /// </summary>
        object Execute(IJob job);
    }
}
