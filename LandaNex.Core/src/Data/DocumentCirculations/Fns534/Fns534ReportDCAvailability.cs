/*
 * Decides which actions an FNS 534 report circulation allows in a given status, using fixed status
 * lists plus two settings read from LandaNexCoreSettingsProvider. The Fns check setting switches
 * New circulations between the check path and direct sending, and the delete setting opens removal
 * to every status.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public static class Fns534ReportDCAvailability
    {
        /// <summary>
        /// With checking enabled, New gives CanCheck true and CanSend false; with it disabled the
        /// two swap, so a New circulation is never offered both actions.
        /// </summary>
        public static bool CanCheck(Fns534ReportDCStatus status)
        {
            return StatusesCanCheck.Contains(status) && !CanSendWithoutCheck();
        }

        public static bool CanSend(Fns534ReportDCStatus status)
        {
            // The && binds tighter than ||, so only the New case depends on the setting; CheckedOK
            // and CheckedWarnings can send whatever the setting says.
            return StatusesCanSend.Contains(status)
                   || status == Fns534ReportDCStatus.New && CanSendWithoutCheck();
        }

        /// <summary>
        /// With LandaNexAllowToDeleteLocalDC on, a circulation in any status can be removed,
        /// including one already sent.
        /// </summary>
        public static bool CanRemove(Fns534ReportDCStatus status)
        {
            return StatusesCanRemove.Contains(status) || AllowToDeleteDC;
        }

        public static bool CanPrint(Fns534ReportDCStatus status)
        {
            return true;
        }

        public static bool CanLoadCheckResult(Fns534ReportDCStatus fns534Status)
        {
            return fns534Status == Fns534ReportDCStatus.CheckProcessing;
        }

        /// <summary>
        /// These four statuses are also accepted by IsArchivable, which takes every status outside
        /// the five pre-send ones.
        /// </summary>
        public static bool IsAutoArchivable(Fns534ReportDCStatus status)
        {
            switch(status)
            {
            case Fns534ReportDCStatus.AcceptanceFailed:
            case Fns534ReportDCStatus.Processed:
            case Fns534ReportDCStatus.ProcessingFailed:
            case Fns534ReportDCStatus.NonFormalProtocol:
                return true;
            default:
                return false;
            }
        }

        /// <summary>
        /// The five excluded statuses are exactly StatusesCanRemove, so without the delete setting
        /// a circulation is either removable or archivable, never both.
        /// </summary>
        public static bool IsArchivable(Fns534ReportDCStatus status)
        {
            switch(status)
            {
            case Fns534ReportDCStatus.New:
            case Fns534ReportDCStatus.CheckProcessing:
            case Fns534ReportDCStatus.CheckedErrors:
            case Fns534ReportDCStatus.CheckedWarnings:
            case Fns534ReportDCStatus.CheckedOK:
                return false;
            default:
                return true;
            }
        }

        private static bool CanSendWithoutCheck()
        {
            return !CheckEnabled;
        }

        /// <summary>
        /// Read through the settings singleton on each access rather than cached here.
        /// </summary>
        private static bool CheckEnabled => LandaNexCoreSettingsProvider.Instance.Settings.CheckEnabled.Fns;

        private static bool AllowToDeleteDC => LandaNexCoreSettingsProvider.Instance.Settings.LandaNexAllowToDeleteLocalDC;

        private static readonly Fns534ReportDCStatus[] StatusesCanCheck = {Fns534ReportDCStatus.New};

        private static readonly Fns534ReportDCStatus[] StatusesCanSend = {Fns534ReportDCStatus.CheckedOK, Fns534ReportDCStatus.CheckedWarnings};

        private static readonly Fns534ReportDCStatus[] StatusesCanRemove =
        {
            Fns534ReportDCStatus.New,
            Fns534ReportDCStatus.CheckProcessing,
            Fns534ReportDCStatus.CheckedErrors,
            Fns534ReportDCStatus.CheckedOK,
            Fns534ReportDCStatus.CheckedWarnings
        };
    }
}
