/*
 * Contract building a single CheckDocumentDTO from an IFns534ReportDC. The argument and the result
 * are annotated not null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public interface IReportCheckDocumentCreator
    {
        [NotNull]
        CheckDocumentDTO CreateFor([NotNull] IFns534ReportDC dc);
    }
}
