using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses
{
    /// <summary>
    /// Status converter fixed to Fns534ReportDCStatus; it adds no members of its own.
    /// </summary>
    public interface IFns534ReportDCStatusConverter : IDCStatusConverter<Fns534ReportDCStatus>
    {
    }
}
