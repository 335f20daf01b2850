using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    public static class FssDCAvailability
    {
        public static bool CanCheck(FssDCStatus status)
        {
            return false;
        }

        public static bool CanSend(FssDCStatus status)
        {
            return false;
        }

        public static bool CanRemove(FssDCStatus status)
        {
            // Circulations can be removed only before delivery, unless the local-delete
            // setting allows it. This relies on the order in which the enum values are declared.
            return status < FssDCStatus.Delivered || AllowToDeleteDC;
        }

        public static bool CanPrint(FssDCStatus status)
        {
            return false;
        }

        private static bool AllowToDeleteDC => LandaNexCoreSettingsProvider.Instance.Settings.LandaNexAllowToDeleteLocalDC;
    }
}
