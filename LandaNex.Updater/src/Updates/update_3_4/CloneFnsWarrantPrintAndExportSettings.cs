/*
 * Sends the Fns export and print settings paths, with the logger, to SettingsUpdater and makes one
 * call for each file, export first, then print. Each call names the ExportContent or PrintContent
 * elements by XPath, the UserType attribute and two label values. The database connection is not
 * used.
 */
using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_4
{
    internal class CloneFnsWarrantPrintAndExportSettings : DbUpdate
    {
        public CloneFnsWarrantPrintAndExportSettings(IDbService dbService)
            : base(dbService, new Version(3, 3), new Version(3, 4))
        {
        }

        /// <summary>
        /// Both paths come from ApplicationLocation.ConfigurationLocation, so the files changed are
        /// the ones found there when the update runs. The two calls pass identical attribute and
        /// label arguments and differ only in the XPath of the settings group.
        /// </summary>
        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            var configurationLocation = ApplicationLocation.ConfigurationLocation;
            var settingsUpdater = new SettingsUpdater(configurationLocation.ExportSettingFile.GetPath(), configurationLocation.PrintSettingFile.GetPath(), logger);

            settingsUpdater.CopyExportSettingsElement("/ExportDCSettings/Fns/ExportContent", "UserType", 
                                                      "Сообщение о доверенности", "Сообщение о представительстве");
            settingsUpdater.CopyPrintSettingsElement("/PrintDCSettings/PrintDCGroup[@DCType='Fns']/PrintContent", "UserType",
                                                     "Сообщение о доверенности", "Сообщение о представительстве");
        }
    }
}
