using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses
{
    /// <summary>
    /// Status converter fixed to StatReportDCStatus; it adds no members of its own.
    /// </summary>
    public interface IStatReportDCStatusConverter : IDCStatusConverter<StatReportDCStatus>
    {
    }
}
