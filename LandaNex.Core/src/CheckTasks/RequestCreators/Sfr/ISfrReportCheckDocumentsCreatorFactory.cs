/*
 * Contract for building a non-null check-documents creator from a non-null SFR report circulation.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Sfr
{
    public interface ISfrReportCheckDocumentsCreatorFactory
    {
        [NotNull]
        ISfrReportCheckDocumentsCreator CreateFor([NotNull] ISfrReportDC dc);
    }
}
