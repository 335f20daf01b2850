/*
 * Checks where ApplicationLocation puts configuration, the database and backups when the test
 * assembly runs outside an installed bin folder. Each of these paths lies under a settings folder
 * next to the assembly, with Configuration, Data and Data/backups below it.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using Xunit;

namespace LandaNex.Tools.Tests
{
    public class ApplicationLocationTests
    {
        [Fact]
        public void OutsideTheInstalledBinFolderEverythingLivesUnderTheSettingsFolder()
        {
            var installDirectory = Path.GetDirectoryName(typeof(ApplicationLocation).Assembly.Location);
            var settingsDirectory = Path.Combine(installDirectory, "settings");

            Assert.Equal(Path.Combine(settingsDirectory, "Configuration", "LandaNex.Core.dll.setting"),
                         ApplicationLocation.ConfigurationLocation.LandaNexCoreDLLSettingFile.GetPath());
            Assert.True(Directory.Exists(settingsDirectory));

            var databaseFile = ApplicationLocation.DataDefaultLocation.DatabaseFile.GetPath();
            Assert.Equal(Path.Combine(settingsDirectory, "Data"), Path.GetDirectoryName(databaseFile));
            // Only the prefix and the extension of the database file name are fixed; its middle is
            // not asserted.
            Assert.StartsWith("RSBase_", Path.GetFileName(databaseFile));
            Assert.EndsWith(".sdf", databaseFile);
            Assert.Equal(Path.Combine(settingsDirectory, "Data", "backups"), ApplicationLocation.DataDefaultLocation.BackupsDirectory.GetPath());
        }
    }
}
