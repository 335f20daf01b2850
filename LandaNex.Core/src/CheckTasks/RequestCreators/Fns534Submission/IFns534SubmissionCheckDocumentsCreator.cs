/*
 * Contract producing an array of CheckDocumentDTO from an IFns534SubmissionDC. Both the argument
 * and the returned array are annotated not null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public interface IFns534SubmissionCheckDocumentsCreator
    {
        [NotNull]
        CheckDocumentDTO[] CreateCheckDocuments([NotNull] IFns534SubmissionDC dc);
    }
}
