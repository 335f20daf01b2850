/*
 * Hands the Ion export and print settings paths, plus the logger, to SettingsUpdater and makes one
 * call for each file with the same arguments used for the Fns group elsewhere, but with XPaths
 * pointing at the Ion group. The database connection is not used; only the files under
 * ApplicationLocation.ConfigurationLocation are touched.
 */
using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_9_1
{
    internal class CloneIonWarrantPrintAndExportSettings : DbUpdate
    {
        public CloneIonWarrantPrintAndExportSettings(IDbService dbService)
            : base(dbService, new Version(3, 9), new Version(3, 9, 1))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            var configurationLocation = ApplicationLocation.ConfigurationLocation;
            var settingsUpdater = new SettingsUpdater(configurationLocation.ExportSettingFile.GetPath(),
                                                      configurationLocation.PrintSettingFile.GetPath(),
                                                      logger);

            // Export settings are handled first, then print settings. In both calls the first
            // label is the existing UserType value and the second is the one passed as the new
            // value, in the same order as the Fns update.
            settingsUpdater.CopyExportSettingsElement("/ExportDCSettings/Ion/ExportContent",
                                                      "UserType",
                                                      "Сообщение о доверенности",
                                                      "Сообщение о представительстве");
            // The print XPath selects PrintContent under the PrintDCGroup whose DCType is Ion,
            // while the export XPath uses the Ion element directly.
            settingsUpdater.CopyPrintSettingsElement("/PrintDCSettings/PrintDCGroup[@DCType='Ion']/PrintContent",
                                                     "UserType",
                                                     "Сообщение о доверенности",
                                                     "Сообщение о представительстве");
        }
    }
}
