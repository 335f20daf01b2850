using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    /// <summary>
    /// SQL Server Compact edition: the database is the local file named by DataSource; backups copy the file
    /// (DbSqlCeFileBackuper), and a file of an older format is upgraded on first sight.
    /// </summary>
    public class MSSqlCEService : MSSqlServiceBase
    {
        public MSSqlCEService(DbSettingInformation dbSettingInformation, [NotNull] IMSSqlCEUpgradeService upgradeService) : base(dbSettingInformation)
        {
            this.upgradeService = upgradeService ?? throw new ArgumentNullException("upgradeService");
            backuper = new DbSqlCeFileBackuper(this);
        }

        /// <summary>
        /// The compact edition has no connection pool.
        /// </summary>
        public override void ClearAllPools()
        {
        }

        public override HibernateSettings GetHibernateSettings()
        {
            return new HibernateSettings("NHibernate.Dialect.MsSqlCe40Dialect", "NHibernate.Driver.SqlServerCeDriver");
        }

        public override IDbConnection CreateConnection()
        {
            return new SqlCeConnection(ConnectionString);
        }

        /// <summary>
        /// Other processes' connections to the file cannot be counted, so none are reported.
        /// </summary>
        public override int GetConnectionCount()
        {
            return 0;
        }

        public override IDbBackuper Backuper { get { return backuper; } }

        public override ServerTypes ServerType { get { return ServerTypes.MSSqlCE; } }

        public override bool HasDatabase()
        {
            if(!File.Exists(DbSettingInformation.DataSource))
                return false;
            try
            {
                using(var connection = CreateConnection())
                    connection.Open();
            }
            catch(SqlCeInvalidDatabaseFormatException exception)
            {
                logger.Info("Файл БД в формате прежней версии SQL Server Compact", exception);
                upgradeService.Upgrade(this);
            }
            return true;
        }

        protected override string CreateConnectionString()
        {
            var builder = new System.Data.Common.DbConnectionStringBuilder();
            builder["Data Source"] = DbSettingInformation.DataSource;
            if(!string.IsNullOrEmpty(DbSettingInformation.Password))
                builder["Password"] = DbSettingInformation.Password;
            return builder.ConnectionString;
        }

        /// <summary>
        /// Creates the database file, and its folder when that is missing.
        /// </summary>
        protected override void CreateEmptyDatabase()
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(DbSettingInformation.DataSource));
            System.IO.Directory.CreateDirectory(directory);
            using(var engine = new SqlCeEngine(ConnectionString))
                engine.CreateDatabase();
        }

        private readonly IMSSqlCEUpgradeService upgradeService;
        private readonly DbSqlCeFileBackuper backuper;
    }
}
