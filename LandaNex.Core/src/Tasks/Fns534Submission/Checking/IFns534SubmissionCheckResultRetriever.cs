/*
 * Check result retriever bound to FNS 534 submission circulations; the interface adds nothing to
 * the generic base.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking
{
    public interface IFns534SubmissionCheckResultRetriever : IDCCheckResultRetriever<IFns534SubmissionDC>
    {
    }
}
