/*
 * Runs the check for an IFns534SubmissionDC with a caller-supplied IExternDocflowApiV2Checker and
 * returns an IFns534SubmissionDC; the arguments and the result are declared non-null.
 */
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking
{
    public interface ICheckFns534SubmissionTaskImpl
    {
        [NotNull]
        IFns534SubmissionDC DoExecute([NotNull] IAccount account, [NotNull] IFns534SubmissionDC dc, [NotNull] IExternDocflowApiV2Checker docflowChecker);
    }
}
