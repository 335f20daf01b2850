/*
 * Answers, for a non-null IJob, whether it may be executed, skipped or cancelled, or have its
 * execution repeated.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability
{
    public interface IJobContinuationCapability
    {
        bool CanExecute([NotNull] IJob job);

        bool CanSkip([NotNull] IJob job);

        bool CanCancel([NotNull] IJob job);

        bool CanRepeatExecution([NotNull] IJob job);
    }
}
