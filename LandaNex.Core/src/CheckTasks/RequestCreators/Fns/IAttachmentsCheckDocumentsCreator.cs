/*
 * Contract producing a List of CheckDocumentDTO from an IFns534ReportDC. Both the argument and the
 * returned list are annotated not null.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public interface IAttachmentsCheckDocumentsCreator
    {
        [NotNull]
        List<CheckDocumentDTO> CreateFor([NotNull] IFns534ReportDC dc);
    }
}
