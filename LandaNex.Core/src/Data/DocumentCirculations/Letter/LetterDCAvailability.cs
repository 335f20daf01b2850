/*
 * Holds the action rules for letter circulations. Sending, checking and printing are off for every
 * status, while removal depends on the UI status and a global setting.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public static class LetterDCAvailability
    {
        public static bool CanSend(DCUIStatus dCUIStatus)
        {
            return false;
        }

        public static bool CanRemove(DCUIStatus dCUIStatus)
        {
            // True for the NotSended status object, or for any status when the settings allow
            // deleting local circulations.
            return dCUIStatus == LetterDCStatuses.NotSended || AllowToDeleteDC;
        }

        public static bool CanCheck
        {
            get { return false; }
        }

        public static bool CanPrint
        {
            get { return false; }
        }

        private static bool AllowToDeleteDC
        {
            get { return LandaNexCoreSettingsProvider.Instance.Settings.LandaNexAllowToDeleteLocalDC; }
        }
    }
}
