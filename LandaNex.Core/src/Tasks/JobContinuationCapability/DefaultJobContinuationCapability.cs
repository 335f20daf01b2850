/*
 * Decides from a job's State and JobType whether it may be executed, skipped or cancelled, and
 * from its Exception whether a failed run may be repeated. All four methods are virtual, and the
 * derived capabilities override them.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability
{
    /// <summary>
    /// Стандартные возможности выполнения задачи (<see cref="IJob"/>)
    /// </summary>
    public class DefaultJobContinuationCapability : IJobContinuationCapability
    {
        public virtual bool CanExecute([NotNull] IJob job)
        {
            if(job == null)
                throw new ArgumentNullException("job");
            // The runnable states are Unprocessed, Failed, Skipped and NotActual; any other state
            // gives false.
            return (job.State == JobState.Unprocessed) || (job.State == JobState.Failed) || (job.State == JobState.Skipped) || (job.State == JobState.NotActual);
        }

        public virtual bool CanSkip([NotNull] IJob job)
        {
            if(job == null)
                throw new ArgumentNullException("job");
            // Only a Failed job may be skipped, and a one-session job never may.
            return (job.State == JobState.Failed) && (job.JobType != JobType.jtOneSession);
        }

        public virtual bool CanCancel([NotNull] IJob job)
        {
            if(job == null)
                throw new ArgumentNullException("job");
            // The same states as CanExecute minus NotActual, and an obligatory job can never be
            // cancelled.
            return ((job.State == JobState.Unprocessed) || (job.State == JobState.Failed) || (job.State == JobState.Skipped)) && (job.JobType != JobType.jtObligatory);
        }

        public virtual bool CanRepeatExecution(IJob job)
        {
            // This ignores State: the answer depends solely on whether the stored Exception counts
            // as a transport error.
            return job.Exception.IsTransportError();
        }
    }
}
