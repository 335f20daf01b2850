/*
 * Declares creating an FNS 534 submission circulation from its creation parameters and choosing
 * the account and organization that suit a given submission.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public interface IFns534SubmissionUtility
    {
        IFns534SubmissionDC CreateDC(Fns534SubmissionDCCreationParams creationParams);
        AccountAndOrganization<IOrganization> GetSuitableAccount(IFns534SubmissionDC dc);
    }
}
