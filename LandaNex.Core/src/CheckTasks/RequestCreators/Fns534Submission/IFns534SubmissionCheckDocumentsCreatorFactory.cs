/*
 * Contract for building a non-null check-documents creator from a non-null FNS 534 submission
 * circulation.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public interface IFns534SubmissionCheckDocumentsCreatorFactory
    {
        [NotNull]
        IFns534SubmissionCheckDocumentsCreator CreateFor([NotNull] IFns534SubmissionDC dc);
    }
}
