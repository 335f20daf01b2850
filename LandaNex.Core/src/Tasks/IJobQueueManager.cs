/*
 * Extends the queue editor with control of the active job. It can query and perform skip or
 * cancel, cancel given jobs with optional removal from the queue, flush finished jobs, and fetch
 * the active job for execution, which must be non-null. JobsChanged passes a list of jobs.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IJobQueueManager : IJobQueueEditor
    {
        event System.Action<IList<IJob>> JobsChanged;

        bool CanExecuteActiveJob();
        bool CanSkipActiveJob();
        bool CanCancelActiveJob();
        
        void SkipActiveJob();
        void CancelActiveJob();
        void CancelJob([NotNull] IJob job, bool removeFromQueue);
        void CancelJobs([NotNull] IList<IJob> jobs, bool removeFromQueue);
        void FlushFinishedJobs([NotNull] IList<IJob> jobs);

        [NotNull]
        IJob GetActiveJobForExecution();
        
        bool HaveNotFinishedJobs { get; }

        [NotNull]
        [System.Obsolete("Свойство дает слишком прямой доступ к внутренней очереди заданий. Оно должен умереть после отказа от поддержки старого COM-интерфейса.")]
        IEnumerable<IJob> Jobs { get; }

        /// <summary>
        /// Unlike GetActiveJobForExecution, this may be null.
        /// </summary>
        [CanBeNull]
        IJob ActiveJob { get; }
        int JobsCount { get; }
        int ActiveJobIndex { get; }
    }
}
