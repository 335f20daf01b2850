/*
 * Builds Requisites from an IFns534SubmissionDC; the result is annotated CanBeNull, so callers
 * must handle null.
 */
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission
{
    public interface IFns534SubmissionDocflowRequisitesFactory
    {
        [CanBeNull]
        Requisites CreateOrDefault([NotNull] IFns534SubmissionDC dc);
    }
}
