/*
 * Upgrades a SQL Server Compact database file in place to version 4.0, after first copying it to a
 * time-stamped backup folder. Upgrade builds a file backuper, takes the backup, and runs the
 * engine upgrade on the service's connection string. On any exception it restores from that backup
 * and then rethrows. A successful run returns true, and a failed one ends in a
 * DbApplicationException that carries the original exception as its inner exception.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    #region using

    using System;
    using System.Data.SqlServerCe;

    using log4net;

    using TelnoVik.GARLENOR.Core;
    using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper;

    #endregion

    public class MSSqlCEUpgradeService : IMSSqlCEUpgradeService
    {
        /// <summary>
        /// Null, empty and whitespace-only locations are all rejected with ArgumentException, so
        /// building the backup path always has a root to start from.
        /// </summary>
        public MSSqlCEUpgradeService([NotNull] string backupLocation)
        {
            if(String.IsNullOrWhiteSpace(backupLocation))
                throw new ArgumentException("Backup location can not be null or whitespace", "backupLocation");
            this.backupLocation = backupLocation;
        }

        public bool Upgrade(IDbService dbService)
        {
            if(dbService == null)
                throw new ArgumentNullException("dbService");
            DbSqlCeFileBackuper backuper = CreateBackuper(dbService);
            try
            {
                backuper.Backup();

                logger.Info("Starting to upgrade SQL Server Compact to 4.0");
                SqlCeEngine engine = new SqlCeEngine(dbService.ConnectionString);
                engine.Upgrade();
                logger.Info("SQL Server Compact successfully upgraded");
                return true;
            }
            catch(Exception exception)
            {
                logger.Error("Error while trying to upgrade SQL Server Compact to 4.0", exception);
                // Restore runs whichever step failed, the backup itself included, before the
                // wrapped exception is thrown.
                backuper.Restore();
                throw new DbApplicationException("Ошибка при обновлении БД до версии SQL Server Compact 4.0", exception);
            }
        }

        #region Private

        private DbSqlCeFileBackuper CreateBackuper(IDbService dbService)
        {
            DbSqlCeFileBackuper backuper = new DbSqlCeFileBackuper(dbService);
            backuper.Init(GetBackupDirectory());
            return backuper;
        }

        private Directory GetBackupDirectory()
        {
            // The folder name is the local time as year-month-day hour-minute-second plus "
            // sqlce35", so runs started in different seconds get separate folders.
            string subDirName = DateTime.Now.ToString(@"yyyy-MM-dd HH-mm-ss") + " sqlce35";
            return new Directory(backupLocation).GetDirectory(subDirName);
        }

        #endregion

        private static readonly ILog logger = LogManager.GetLogger("DbService");
        #region Private fields

        private readonly string backupLocation;

        #endregion
    }
}
