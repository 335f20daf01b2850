/*
 * Extends the generic IFnsManager for IFns534SubmissionDC and adds only a status change that takes
 * an Fns534SubmissionDCStatus value.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IFns534SubmissionDCManager : IFnsManager<IFns534SubmissionDC>
    {
        void ChangeStatus([NotNull] IFns534SubmissionDC dc, Fns534SubmissionDCStatus status);
    }
}
