using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses
{
    /// <summary>
    /// Status converter fixed to FssDCStatus; it adds no members of its own.
    /// </summary>
    public interface IFssDCStatusConverter : IDCStatusConverter<FssDCStatus>
    {
    }
}
