using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses
{
    /// <summary>
    /// Status converter fixed to PFRReportDCStatus; it adds no members of its own.
    /// </summary>
    public interface IPFRReportDCStatusConverter : IDCStatusConverter<PFRReportDCStatus>
    {
    }
}
