/*
 * Decides which actions are offered for an ION circulation in a given status. Two flags are read
 * from the shared core settings on every call, so a settings change takes effect immediately.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public static class FnsIonDCAvailability
    {
        private static bool CheckEnabled { get { return LandaNexCoreSettingsProvider.Instance.Settings.CheckEnabled.Ion; } }
        private static bool AllowToDeleteDC { get { return LandaNexCoreSettingsProvider.Instance.Settings.LandaNexAllowToDeleteLocalDC; } }

        public static bool CanCheck(FnsIonDCStatus status)
        {
            return status == FnsIonDCStatus.New && CheckEnabled;
        }

        public static bool CanSend(FnsIonDCStatus status)
        {
            // A New circulation can be sent unchecked only while checking is off, so CanCheck and
            // CanSend never both hold for one status.
            return status == FnsIonDCStatus.CheckedOK
                   || status == FnsIonDCStatus.CheckedWarnings
                   || (status == FnsIonDCStatus.New && !CheckEnabled);
        }

        public static bool CanRemove(FnsIonDCStatus status)
        {
            // Relies on the enum's numeric order: every status declared before Sent is removable;
            // later ones are removable only when the settings allow deleting local circulations.
            return (int)status < (int)FnsIonDCStatus.Sent || AllowToDeleteDC;
        }

        public static bool CanPrint(FnsIonDCStatus status)
        {
            return false;
        }
    }
}
