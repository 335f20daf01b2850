using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses
{
    /// <summary>
    /// Status converter fixed to SfrReportDCStatus; it adds no members of its own.
    /// </summary>
    public interface ISfrReportDCStatusConverter : IDCStatusConverter<SfrReportDCStatus>
    {
    }
}
