/*
 * Extends IDCCore with creating an IFns534SubmissionDC from file parameters, wrapped in a
 * DCCreationResult.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IFns534SubmissionDCCore : IDCCore
    {
        DCCreationResult<IFns534SubmissionDC> CreateDCFromFile(Fns534SubmissionDCCreationParams fnsDCCreationParams);
    }
}
