/*
 * Contract building one CheckDocumentDTO from an IFns534SubmissionDC. Unlike the warrant creator,
 * its result is annotated never null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public interface IFns534SubmissionMessageCheckDocumentCreator
    {
        [NotNull]
        CheckDocumentDTO Create([NotNull] IFns534SubmissionDC dc);
    }
}
