/*
 * Gathers DatabaseInfo for whichever server type the SQL service reports. Get dispatches on that
 * type to a builder for each server: Firebird yields only the type, a CE database is measured by
 * its file, and an MS SQL server is queried through SERVERPROPERTY after the name and size
 * providers run. Any exception along the way, including an unknown server type, is logged and
 * turned into an empty DatabaseInfo, so callers receive a value rather than an exception.
 */
using System;
using System.Data;
using System.Data.Common;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings.Factories;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public class DatabaseInfoProvider : IDatabaseInfoProvider
    {
        /// <summary>
        /// Builds its own dependencies. The same name provider instance is passed to the size
        /// provider, and all three objects share the one dbService.
        /// </summary>
        public DatabaseInfoProvider()
        {
            dbService = new DbServiceFactory().CreateSqlService();
            msSqlDatabaseNameProvider = new MSSqlDatabaseNameProvider(dbService, new DbSettingFactory(ApplicationLocation.DataDefaultLocation));
            msSqlDatabaseSizeProvider = new MSSqlDatabaseSizeProvider(dbService, msSqlDatabaseNameProvider, new RootLogger());
        }

        public DatabaseInfo Get()
        {
            try
            {
                switch (dbService.ServerType)
                {
                case ServerTypes.Firebird:
                    return CreateForFirebird();
                case ServerTypes.MSSql:
                    return CreateForMSSql();
                case ServerTypes.MSSqlCE:
                    return CreateForMSSqlCE();
                default:
                    // This exception is caught by the handler below, so an unknown type also
                    // produces the empty result.
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                log.Error("Ошибка при попытке получения информации о базе данных", ex);
                // The empty instance has every property null, so its description is only the
                // header line.
                return new DatabaseInfo();
            }
        }

        private DatabaseInfo CreateForFirebird()
        {
            return new DatabaseInfo(type : dbService.ServerType);
        }

        private DatabaseInfo CreateForMSSqlCE()
        {
            using (var conn = dbService.CreateConnection())
            {
                var type = dbService.ServerType;
                // The configured DataSource is used as the database file path. Integer division by
                // 1048576 (bytes in a MB) truncates, so a 3,500,000-byte file reports 3.
                var size = (int)(new System.IO.FileInfo(dbService.DbSettingInformation.DataSource).Length / 1048576); //в МБ
                var integratedSecurity = dbService.DbSettingInformation.IntegratedSecurity;
                var version = ((DbConnection)conn).ServerVersion;
                return new DatabaseInfo(type : type,
                                        dataSource : dbService.DbSettingInformation.DataSource,
                                        version : version,
                                        size : size,
                                        integratedSecurity : integratedSecurity);
            }
        }

        private DatabaseInfo CreateForMSSql()
        {
            // The name and size come from their providers before the connection below is opened,
            // so a failure in either one skips the server query.
            var databaseName = msSqlDatabaseNameProvider.Get();
            var sizeInMBs = msSqlDatabaseSizeProvider.GetInMBs();

            using (var conn = dbService.CreateConnection())
            {
                conn.Open();
                using (var command = conn.CreateCommand())
                {
                    // The five columns are read by position 0 to 4, so the select order must stay
                    // in step with the GetString and GetInt32 calls below.
                    command.CommandText = "SELECT SERVERPROPERTY('ProductVersion'),SERVERPROPERTY('ProductLevel'),SERVERPROPERTY('Edition'),SERVERPROPERTY('IsIntegratedSecurityOnly'),SERVERPROPERTY('FilestreamEffectiveLevel')";
                    using (var reader = command.ExecuteReader())
                    {
                        // Only the first row is read, since the query returns one row of
                        // server-wide values.
                        reader.Read();
                        var type = dbService.ServerType;
                        var integratedSecurity = dbService.DbSettingInformation.IntegratedSecurity;
                        var version = ((DbConnection)conn).ServerVersion;
                        var productVersion = reader.GetString(0);
                        var productLevel = reader.GetString(1);
                        var edition = reader.GetString(2);
                        var isIntegratedSecurityOnly = reader.GetInt32(3);
                        var filestreamEffectiveLevel = reader.GetInt32(4);
                        return new DatabaseInfo(type : type,
                                                dataSource : dbService.DbSettingInformation.DataSource,
                                                databaseName : databaseName,
                                                version : version,
                                                size : sizeInMBs,
                                                integratedSecurity : integratedSecurity,
                                                productVersion : productVersion,
                                                productLevel : productLevel,
                                                edition : edition,
                                                isIntegratedSecurityOnly : isIntegratedSecurityOnly,
                                                filestreamEffectiveLevel : filestreamEffectiveLevel);
                    }
                }
            }
        }

        private readonly IDbService dbService;
        private readonly IMSSqlDatabaseNameProvider msSqlDatabaseNameProvider;
        private readonly IMSSqlDatabaseSizeProvider msSqlDatabaseSizeProvider;
        private static readonly ILog log = LogManager.GetLogger("");
    }
}
