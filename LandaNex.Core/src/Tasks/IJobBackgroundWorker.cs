/*
 * Background runner for the job queue, marked InstanceIsThreadSafe. Run starts work with a
 * decision maker for failed jobs, and returns false if work did not start. Events report the start
 * and end of work, each job before and after it runs, failures, and the decision made after a
 * failure. Cancel and WaitForCompletion act on a run in progress, and IsBusy and
 * CancellationPending report its status.
 */
using System;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    [InstanceIsThreadSafe]
    public interface IJobBackgroundWorker
    {
        event Action<WorkStartingEventArgs> WorkStarted;
        event Action<WorkCompletionEventArgs> WorkCompleted;
        event Action CancellationRequested;

        event Action<IJob, IndexCountPair, System.ComponentModel.CancelEventArgs> BeforeJobExecution;
        event Action<IJob, IndexCountPair, object> JobExecutionCompleted;
        event Action<IJob, IndexCountPair, Exception> JobExecutionFailed;
        event Action<IJob, Exception, JobProcessDecision> JobFailedAndUserMadeDecision;
        
        /// <returns>true если работа успешно начата, в противном случае false</returns>
        bool Run([NotNull] IJobDecisionMaker jobDecisionMaker);

        void Cancel();
        void WaitForCompletion();
        
        bool IsBusy { get; }
        bool CancellationPending { get; }
        [NotNull]
        IJobQueueManager JobQueueManager { get; }
    }
    
}
