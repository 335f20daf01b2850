/*
 * Drives UpdateForm through a real Windows Forms message loop with a plan that is expected to
 * fail. It checks the form's result, the exception raised through exceptionEvent, and that the
 * stored version did not move. The database is created in a temporary folder, then set back to
 * 7.2.0 so that the next plan contains script updates. The finally block deletes the folder
 * whether the assertions pass or not.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Updater;
using Xunit;

namespace LandaNex.Updater.Tests
{
    public class UpdateFormTests
    {
        [Fact]
        public void FailingUpdateEndsTheWindowUnsuccessfulAndReportsTheError()
        {
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                var service = new MSSqlCEService(new DbSettingInformation {DataSource = Path.Combine(directory, "RSBase_test.sdf")},
                                                 new MSSqlCEUpgradeService(Path.Combine(directory, "backups")));
                var logic = new DbUpdatesLogic(service);
                logic.InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings());
                using(var connection = service.CreateConnection())
                    service.ExecuteCommand(connection, "update parameters set paramValue = '7.2.0' where paramName = 'DbVersion'");
                // The second call sees version 7.2.0 and returns the backup manager and commands
                // for the form.
                var updatesInfo = logic.InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings());

                Exception reported = null;
                var form = new UpdateForm(updatesInfo.BackupManager, updatesInfo.Commands, true);
                // Attached before Application.Run, which blocks until the form closes; only the
                // last exception reported is kept.
                form.exceptionEvent += (f, e) => reported = e;
                // Returns only after the form closes itself, so the test depends on the form
                // ending its run after the failure.
                Application.Run(form);

                // The older scripts are not shipped, so the first script update stops the run.
                Assert.False(form.Successful);
                Assert.IsType<InvalidOperationException>(reported);
                // The version is still 7.2.0, so the failed run left the stored version unchanged.
                Assert.Equal(new Version(7, 2, 0), service.GetDbVersion());
            }
            finally
            {
                if(Directory.Exists(directory))
                    Directory.Delete(directory, true);
            }
        }
    }
}
