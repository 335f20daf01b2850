/*
 * Settles the choice for a failed job whenever the outcome is forced. Automatic jobs are skipped
 * or cancelled when they allow it. A job that cannot execute and allows exactly one of Skip or
 * Cancel gets that one. Every other case goes to the subclass's MakeDecisionImpl.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public abstract class JobDecisionMakerBase : IJobDecisionMaker
    {
        public JobProcessDecision MakeDecision([NotNull] IJob failedJob, [NotNull] Exception error)
        {
            var canExecute = failedJob.CanExecute();
            var canSkip = failedJob.CanSkip();
            var canCancel = failedJob.CanCancel();
            // An automatic job that allows neither Skip nor Cancel falls through to the checks
            // below.
            if (failedJob.IsAutomatic)
            {
                if(canSkip)
                    return JobProcessDecision.Skip;
                if(canCancel)
                    return JobProcessDecision.Cancel;
            }
            if(!canExecute && canSkip && !canCancel)
                return JobProcessDecision.Skip;
            if(!canExecute && !canSkip && canCancel)
                return JobProcessDecision.Cancel;
            return MakeDecisionImpl(failedJob, error);
        }

        protected abstract JobProcessDecision MakeDecisionImpl([NotNull] IJob failedJob, [NotNull] Exception error);
    }
}
