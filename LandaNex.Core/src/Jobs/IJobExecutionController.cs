/*
 * Controls job execution. StartWork, CancelWork and CancelJobs steer the run, events report start,
 * progress, per-job success or failure and completion, and queries report busy and unfinished
 * state.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Jobs
{
    public interface IJobExecutionController
    {
        event Action<WorkStartingEventArgs> WorkStarted;
        event Action<WorkCompletionEventArgs> WorkCompleted;
        event Action CancellationRequested;
        event Action<ProgressChangedEventArgs> ProgressChanged;
        event Action<IJob, object> JobCompleted;
        event Action<IJob, Exception> JobFailed;
        /// <summary>
        /// Raised with an IJobErrorWithDecision, which carries the failed job, its exception and
        /// decision text.
        /// </summary>
        event Action<IJobErrorWithDecision> JobFailedAndUserMadeDecision;
        event Action<IList<IJob>> JobsChanged;

        void StartWork();
        void CancelJobs([NotNull] IList<IJob> jobs);
        void CancelWork();
        bool DoExit();
        /// <summary>
        /// Returns one of the four JobFormActionType values.
        /// </summary>
        JobFormActionType GetActionType();
        bool HaveNotFinishedJobs { get; }
        bool IsBusy();
    }
}
