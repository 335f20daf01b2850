/*
 * Backs up a database by copying its file. Subclasses give the file path; Backup copies it to the
 * backup file, and Restore copies it back after CheckNoConnectionsToDb has waited for open
 * connections to close. DbSqlCeFileBackuper takes the path from DataSource instead of Database.
 */
using System;
using LandaNex.Common.Tools.Extensions;
using LandaNex.Common.Tools.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper
{
    public abstract class DbFileBackuper : DbBackuperBase
    {
        internal DbFileBackuper(IDbService dbService) : base(dbService)
        {
        }

        protected abstract string DBFilePath { get; }

        public override void Backup()
        {
            logger.Info("backup file starting");
            var source = new Core.File(DBFilePath);
            source.CopyTo(GetBackupFile());
            logger.Info("backup is finished");
        }

        public override void Restore()
        {
            // The connection check comes before the copy, so a user Cancel throws while the
            // database file is still untouched.
            CheckNoConnectionsToDb();
            logger.Info("restore file starting");
            var dbFile = new Core.File(DBFilePath);
            GetBackupFile().CopyTo(dbFile);
            logger.Info("restore file is finished");
        }
    }

    public class DbSqlCeFileBackuper : DbFileBackuper
    {
        public DbSqlCeFileBackuper(IDbService dbService) : base(dbService)
        {
        }

        protected override string DBFilePath
        {
            get { return dbService.DbSettingInformation.DataSource; }
        }

        public override string BackupFileName
        {
            get
            {
                var file = new File(DBFilePath);
                return file.GetName(false);
            }
        }

    }
}
