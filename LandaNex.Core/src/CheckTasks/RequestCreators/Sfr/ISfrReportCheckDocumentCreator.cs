/*
 * Contract building a single CheckDocumentDTO from an ISfrReportDC. The argument and the result
 * are annotated not null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Sfr
{
    public interface ISfrReportCheckDocumentCreator
    {
        [NotNull]
        CheckDocumentDTO CreateFor([NotNull] ISfrReportDC dc);
    }
}
