/*
 * Contract yielding CheckDocumentDTO items from an IFns534SubmissionDC as an IEnumerable, which an
 * implementation may produce lazily. The sequence itself is annotated not null.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public interface IFns534SubmissionAttachmentsCheckDocumentCreator
    {
        [NotNull]
        IEnumerable<CheckDocumentDTO> Create([NotNull] IFns534SubmissionDC dc);
    }
}
