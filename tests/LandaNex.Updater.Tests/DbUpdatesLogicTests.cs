/*
 * Runs DbUpdatesLogic against a real SQL CE database file in a fresh temporary folder. The tests
 * cover a new database, the update plan for an older one, backups, one data update and a database
 * marked as mid-update. Each test first calls InitDbAndGetUpdates to create the database. It then
 * rewrites the stored DbVersion parameter with plain SQL, so the next call sees an older version.
 * xUnit makes a new instance per test, so the constructor and Dispose give each test its own
 * folder, deleted with all its contents afterwards.
 */
using System;
using System.IO;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Updater;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates;
using Xunit;

namespace LandaNex.Updater.Tests
{
    public class DbUpdatesLogicTests : IDisposable
    {
        /// <summary>
        /// directory is a field initializer, so it is already set here. The database file and the
        /// backups folder both sit under it, so one delete in Dispose removes both.
        /// </summary>
        public DbUpdatesLogicTests()
        {
            service = new MSSqlCEService(new DbSettingInformation {DataSource = Path.Combine(directory, "RSBase_test.sdf")},
                                         new MSSqlCEUpgradeService(Path.Combine(directory, "backups")));
        }

        public void Dispose()
        {
            // Guarded because a test that fails before anything is written leaves no folder, and
            // Directory.Delete throws on a missing path.
            if(Directory.Exists(directory))
                Directory.Delete(directory, true);
        }

        [Fact]
        public void NewDatabaseIsCreatedAtTheLatestVersionWithNoUpdatesPending()
        {
            // The first call on a missing file creates the database, and the test expects it at
            // the newest version, so no update commands are planned.
            var updatesInfo = new DbUpdatesLogic(service).InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings());

            Assert.Empty(updatesInfo.Commands);
            Assert.Equal(new Version(7, 12, 2), service.GetDbVersion());
            using(var connection = service.CreateConnection())
            {
                var rows = service.ExecuteCommandWithReturnData(connection, "select count(*) from DCs where DCType = 'Fns534ReportDC' and IsArchived = 0");
                // Convert.ToInt32 accepts whatever boxed numeric type the row holds, where an
                // (int) cast would need exactly Int32.
                Assert.Equal(0, Convert.ToInt32(rows[0][0]));
            }
        }

        [Fact]
        public void OlderDatabaseGetsItsUpdatesInVersionOrderBetweenTheUpdatingFlagCommands()
        {
            // Creates the database at the latest version; the version is then set back to 6.24.1,
            // so the second call must plan every update from there.
            new DbUpdatesLogic(service).InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings());
            using(var connection = service.CreateConnection())
                service.ExecuteCommand(connection, "update parameters set paramValue = '6.24.1' where paramName = 'DbVersion'");

            var commands = new DbUpdatesLogic(service).InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings()).Commands;

            // The plan is wrapped by two SetUpdateFlagCommand entries, with the updates between
            // them.
            Assert.IsType<SetUpdateFlagCommand>(commands.First());
            Assert.IsType<SetUpdateFlagCommand>(commands.Last());
            var updates = commands.OfType<IUpdateCommand>().ToArray();
            // The first update after 6.24.1 targets 6.25.1, and it is a script update named
            // UpdateSfrSubsectionsTable.sql; the last one reaches 7.12.2.
            Assert.Equal(new Version(6, 25, 1), updates.First().TargetVersion);
            Assert.Equal(new Version(7, 12, 2), updates.Last().TargetVersion);
            // Zip pairs each update with its successor, for example (u0,u1) and (u1,u2), so every
            // adjacent pair must be non-decreasing; equal target versions are allowed.
            Assert.All(updates.Zip(updates.Skip(1), (a, b) => a.TargetVersion <= b.TargetVersion), Assert.True);
            Assert.Equal("UpdateSfrSubsectionsTable.sql", ((ScriptUpdate)updates.First()).ScriptName);
        }

        [Fact]
        public void BackupIsMadeIntoAFolderThatDoesNotExistYet()
        {
            // The installation's settings folder, whose files the backup copies too.
            ApplicationLocation.ConfigurationLocation.RootDirectory.Create();
            // BackupsLocation names a subfolder that does not exist yet, so Backup has to create
            // it.
            var backupManager = new DbUpdatesLogic(service).InitDbAndGetUpdates(new BackupSetting {BackupsLocation = Path.Combine(directory, "copies")},
                                                                                 new FileStorageSettings {Location = Path.Combine(directory, "files")}).BackupManager;

            backupManager.Backup();

            // The backup folder must hold a copy of the database file under its own name.
            Assert.True(File.Exists(Path.Combine(backupManager.BackupDirectory.FullPath, "RSBase_test.sdf")));
        }

        [Fact]
        public void MnsReportsGetTheStatusOfTheirLastTransactionAndOneWithNoTransactionsIsNew()
        {
            new DbUpdatesLogic(service).InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings());
            using(var connection = service.CreateConnection())
                foreach(var command in new[]
                    {
                        "create table TransactionNames (Name nvarchar(100), Number int)",
                        "create table Transactions (MnsReportDCId uniqueidentifier, TransactionName nvarchar(100))",
                        "insert into TransactionNames (Name, Number) values ('qReceipt', 6)",
                        "insert into DCs (Id, DCType) values ('11111111-1111-1111-1111-111111111111', 'MNSReportDC')",
                        "insert into DCs (Id, DCType) values ('22222222-2222-2222-2222-222222222222', 'MNSReportDC')",
                        "insert into Transactions (MnsReportDCId, TransactionName) values ('11111111-1111-1111-1111-111111111111', 'qReceipt')",
                        "update parameters set paramValue = '2.1.0' where paramName = 'DbVersion'"
                    })
                    service.ExecuteCommand(connection, command);

            new DbUpdatesLogic(service).InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings())
                                       .Commands.OfType<DbUpdate>().First(update => update.TargetVersion == new Version(2, 1, 0, 1)).Execute();

            using(var connection = service.CreateConnection())
            {
                var rows = service.ExecuteCommandWithReturnData(connection, "select Status from DCs where DCType = 'MNSReportDC' order by Id");
                // Every byte of each GUID is the same, so 1111… sorts before 2222…. The report
                // with a qReceipt transaction is expected to get Status 5, and the one with no
                // transactions 0.
                Assert.Equal(new[] {5, 0}, rows.Select(row => Convert.ToInt32(row[0])));
            }
        }

        [Fact]
        public void DatabaseLeftMidUpdateIsRefused()
        {
            // One logic object serves both calls, so the second call meets the flag written in
            // between.
            var logic = new DbUpdatesLogic(service);
            logic.InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings());
            // Sets the updating flag directly, as if a run had stopped between its two flag
            // commands.
            new SetUpdateFlagCommand(service, true).Execute();

            // With the flag set, initialization throws instead of returning a plan.
            Assert.Throws<DbApplicationException>(() => logic.InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings()));
        }

        /// <summary>
        /// A random name under the temp path, unique to each test instance.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly IDbService service;
    }
}
