using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses
{
    /// <summary>
    /// Status converter fixed to the Fns534SubmissionDCStatus type; it adds no members of its own.
    /// </summary>
    public interface IFns534SubmissionDCStatusConverter : IDCStatusConverter<Fns534SubmissionDCStatus>
    {
    }
}
