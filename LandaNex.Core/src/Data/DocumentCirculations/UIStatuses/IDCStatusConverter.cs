/*
 * Maps a circulation status of type T to a non-null common UI status.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses
{
    public interface IDCStatusConverter<T>
    {
        [NotNull]
        CommonDCUIStatus GetDCStatus(T status);
    }
}
