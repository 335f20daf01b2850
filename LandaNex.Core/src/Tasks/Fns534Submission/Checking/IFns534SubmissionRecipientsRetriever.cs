/*
 * Yields FnsRecipients for the check service from an account and an IFns534SubmissionDC; unlike
 * the report variant, its result is also declared non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking
{
    public interface IFns534SubmissionRecipientsRetriever
    {
        [NotNull]
        FnsRecipients GetRecipientsForCheckService([NotNull] IAccount account, [NotNull] IFns534SubmissionDC dc);
    }
}
