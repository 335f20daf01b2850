/*
 * Tests MSSqlCEService against real SQL Server Compact files in random temp folders. The tests
 * cover creating the database from the shared script, reading the version from the parameters
 * table, and running commands. They also open the file through NHibernate with the service's
 * dialect and driver, back up and restore the file, and split a script on GO lines. GetDbVersion
 * reads the DbVersion row, so each test changes that row and checks the version follows. Each test
 * that makes files deletes its folder in finally.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using Xunit;

namespace LandaNex.Tools.Tests
{
    public class MSSqlCEServiceTests
    {
        /// <summary>
        /// The DbVersion row is where GetDbVersion reads from: 7.12.2 after creation, 7.12.3 or
        /// 7.12.4 after the tests' updates.
        /// </summary>
        private static readonly string[] createCommands =
            {
                "create table parameters (paramName nvarchar(100) not null primary key, paramValue ntext)",
                "insert into parameters (paramName, paramValue) values ('DbVersion', '7.12.2')"
            };

        [Fact]
        public void CreatesDatabaseFileRunsCommandsAndReadsVersion()
        {
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Neither the folder nor its Data subfolder exists yet, so creation makes the missing
            // folders, as HasDatabase later shows.
            var dataSource = Path.Combine(directory, "Data", "RSBase_test.sdf");
            try
            {
                var service = new MSSqlCEService(new DbSettingInformation {DataSource = dataSource}, new MSSqlCEUpgradeService(Path.Combine(directory, "backups")));
                Assert.False(service.HasDatabase());
                // With a callback that returns false the service creates nothing; the null
                // callback in the next call lets it go ahead.
                Assert.Equal(DbCreationResult.DbNotCreated, service.CreateDbIfNotExists(createCommands, () => false));
                Assert.False(File.Exists(dataSource));

                Assert.Equal(DbCreationResult.TablesJustCreated, service.CreateDbIfNotExists(createCommands, null));
                Assert.True(service.HasDatabase());
                Assert.Equal(new Version(7, 12, 2), service.GetDbVersion());

                using(var connection = service.CreateConnection())
                {
                    service.ExecuteCommand(connection, "update parameters set paramValue = '7.12.3' where paramName = 'DbVersion'");
                    var rows = service.ExecuteCommandWithReturnData(connection, "select count(*) from parameters");
                    // count(*) comes back as the int 1, so the update changed a value and added no
                    // row.
                    Assert.Equal(1, rows[0][0]);
                }
                Assert.Equal(new Version(7, 12, 3), service.GetDbVersion());
                // Once the tables exist, a further call reports TablesAlreadyExists.
                Assert.Equal(DbCreationResult.TablesAlreadyExists, service.CreateDbIfNotExists(createCommands, null));
            }
            finally
            {
                // The folder may not exist if the test failed before anything was created.
                if(Directory.Exists(directory))
                    Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void NHibernateOpensTheDatabaseWithTheServiceDialectAndDriver()
        {
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                var service = new MSSqlCEService(new DbSettingInformation {DataSource = Path.Combine(directory, "nh.sdf")}, new MSSqlCEUpgradeService(directory));
                service.CreateDbIfNotExists(createCommands, null);
                // GetHibernateSettings supplies only the driver and the dialect; the provider and
                // connection string are set by hand, so this checks the pair works with the
                // service's ConnectionString.
                var settings = service.GetHibernateSettings();
                var configuration = new NHibernate.Cfg.Configuration();
                configuration.Properties["connection.provider"] = "NHibernate.Connection.DriverConnectionProvider";
                configuration.Properties["connection.driver_class"] = settings.Driver;
                configuration.Properties["connection.connection_string"] = service.ConnectionString;
                configuration.Properties["dialect"] = settings.Dialect;
                using(var sessionFactory = configuration.BuildSessionFactory())
                using(var session = sessionFactory.OpenSession())
                using(var transaction = session.BeginTransaction())
                {
                    session.CreateSQLQuery("update parameters set paramValue = :value where paramName = :name")
                           .SetString("value", "7.12.4").SetString("name", "DbVersion").ExecuteUpdate();
                    var value = session.CreateSQLQuery("select paramValue from parameters where paramName = :name")
                                       .SetString("name", "DbVersion").UniqueResult<string>();
                    // Committing makes the update the value that GetDbVersion then reads through
                    // the service.
                    transaction.Commit();
                    Assert.Equal("7.12.4", value);
                }
                Assert.Equal(new Version(7, 12, 4), service.GetDbVersion());
            }
            finally
            {
                if(Directory.Exists(directory))
                    Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void BackuperCopiesTheDatabaseFileAndRestoresItOverTheChangedOne()
        {
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                var service = new MSSqlCEService(new DbSettingInformation {DataSource = Path.Combine(directory, "RSBase_test.sdf")}, new MSSqlCEUpgradeService(directory));
                service.CreateDbIfNotExists(createCommands, null);
                var backupsDirectory = new TelnoVik.GARLENOR.Core.Directory(Path.Combine(directory, "backups"));
                backupsDirectory.Create();
                // Backup copies the database file into the backups folder under the same name,
                // which the next line opens.
                var backuper = service.Backuper.Init(backupsDirectory);
                backuper.Backup();

                // A second service over the copy reads 7.12.2, so the backup is a complete, usable
                // database file.
                var backup = new MSSqlCEService(new DbSettingInformation {DataSource = Path.Combine(directory, "backups", "RSBase_test.sdf")}, new MSSqlCEUpgradeService(directory));
                Assert.Equal(new Version(7, 12, 2), backup.GetDbVersion());

                // The using closes the connection before Restore writes over the file.
                using(var connection = service.CreateConnection())
                    service.ExecuteCommand(connection, "update parameters set paramValue = '7.12.3' where paramName = 'DbVersion'");
                backuper.Restore();
                // Restore puts the copy back, so the version returns from 7.12.3 to 7.12.2.
                Assert.Equal(new Version(7, 12, 2), service.GetDbVersion());
            }
            finally
            {
                if(Directory.Exists(directory))
                    Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void GetCommandsSplitsScriptOnGoLines()
        {
            // The data source is never opened, because GetCommands only parses text.
            var service = new MSSqlCEService(new DbSettingInformation {DataSource = "unused.sdf"}, new MSSqlCEUpgradeService("backups"));
            // The script yields two commands. GO ends a command in any case and with trailing
            // spaces, and blank lines and the empty command between two GO lines are dropped. The
            // lines of one command are joined with Environment.NewLine and carry no trailing
            // newline.
            var commands = service.GetCommands(new StringReader("create table a (id int)\nGO\n\ngo  \ncreate table b (id int)\ninsert into b values (1)\n"));
            Assert.Equal(new[] {"create table a (id int)", "create table b (id int)" + Environment.NewLine + "insert into b values (1)"}, commands);
        }
    }
}
