/*
 * Contract that may build a CheckDocumentDTO, taking an IFns534DC rather than an
 * IFns534SubmissionDC. A null return is allowed and must be handled.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public interface IFns534SubmissionWarrantCheckDocumentCreator
    {
        [CanBeNull]
        CheckDocumentDTO CreateOrDefaultFor([NotNull] IFns534DC dc);
    }
}
