/*
 * Checks a submission form, given by its Knd, which may be null.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission
{
    public interface IForbiddenSubmissionFormsChecker
    {
        void Check([CanBeNull] string knd);
    }
}
