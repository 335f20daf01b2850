/*
 * Decides from a circulation status and the current settings whether a stat-report circulation may
 * be checked, sent, removed or printed. Settings are read on every call, so a changed setting
 * takes effect immediately.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public static class StatReportDCAvailability
    {
        public static bool CanCheck(StatReportDCStatus status)
        {
            // Checking is possible only from New and only while checking is enabled in the
            // settings.
            return status == StatReportDCStatus.New && CheckEnabled;
        }

        public static bool CanSend(StatReportDCStatus status, bool ignoreCheckErrors = false)
        {
            // For example, CheckedWarnings gives true, New gives true only while checking is
            // disabled, CheckedErrors gives true only with ignoreCheckErrors, and Sent gives
            // false.
            if(status == StatReportDCStatus.CheckedOK || status == StatReportDCStatus.CheckedWarnings)
                return true;
            if ((status == StatReportDCStatus.New) && (!CheckEnabled) )
                return true;
            return ignoreCheckErrors && (status == StatReportDCStatus.CheckedErrors);
        }

        public static bool CanRemove(StatReportDCStatus status)
        {
            return status == StatReportDCStatus.New ||
                   status == StatReportDCStatus.CheckedErrors ||
                   status == StatReportDCStatus.CheckedWarnings ||
                   status == StatReportDCStatus.CheckedOK ||
                   AllowToDeleteDC;
        }

        public static bool CanPrint(StatReportDCStatus status)
        {
            // Printing is allowed in every status.
            return true;
        }

        #region Settings

        private static bool CheckEnabled { get { return LandaNexCoreSettingsProvider.Instance.Settings.CheckEnabled.StatReport; } }
        private static bool AllowToDeleteDC { get { return LandaNexCoreSettingsProvider.Instance.Settings.LandaNexAllowToDeleteLocalDC; } }

        #endregion
    }
}
