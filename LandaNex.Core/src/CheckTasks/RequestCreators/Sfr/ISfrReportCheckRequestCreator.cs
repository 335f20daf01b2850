/*
 * Contract building a complete CheckRequestDTO for an ISfrReportDC. The argument and the result
 * are annotated never null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Sfr
{
    public interface ISfrReportCheckRequestCreator
    {
        [NotNull]
        CheckRequestDTO CreateFor([NotNull] ISfrReportDC dc);
    }
}
