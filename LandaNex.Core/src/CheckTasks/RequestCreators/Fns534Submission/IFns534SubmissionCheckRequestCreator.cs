/*
 * Contract building a complete CheckRequestDTO for an IFns534SubmissionDC. The argument and the
 * result are annotated not null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public interface IFns534SubmissionCheckRequestCreator
    {
        [NotNull]
        CheckRequestDTO CreateFor([NotNull] IFns534SubmissionDC dc);
    }
}
