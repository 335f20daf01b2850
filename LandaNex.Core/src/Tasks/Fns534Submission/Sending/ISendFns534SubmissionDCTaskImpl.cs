/*
 * Performs the send step for an IFns534SubmissionDC on behalf of an account and returns a non-null
 * DC; both arguments are declared non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public interface ISendFns534SubmissionDCTaskImpl
    {
        [NotNull]
        IFns534SubmissionDC Execute([NotNull] IAccount account, [NotNull] IFns534SubmissionDC dc);
    }
}
