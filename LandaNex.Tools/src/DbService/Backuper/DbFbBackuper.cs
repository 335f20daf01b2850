/*
 * Backs up and restores a Firebird database through the Firebird services API, using one backup
 * file named after the Database setting plus ".fbk". Progress messages from the service go to the
 * debug log.
 */
using FirebirdSql.Data.Services;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper
{
    internal class DbFbBackuper : DbBackuperBase
    {
        internal DbFbBackuper(IDbService dbService) : base(dbService)
        {
        }

        public override void Backup()
        {
            logger.Info("backup starting");
            var fbBackup = new FbBackup();
            fbBackup.ConnectionString = dbService.ConnectionString;
            // With Verbose on, each line the service reports is passed to FbBackupOutput and
            // logged at Debug level.
            fbBackup.ServiceOutput += FbBackupOutput;
            fbBackup.BackupFiles.Add(new FbBackupFile(
                                         GetBackupFile().FullPath,
                                         2048
                                         ));
            fbBackup.Verbose = true;
            // Skips garbage collection of old record versions while backing up.
            fbBackup.Options = FbBackupFlags.NoGarbageCollect;
            fbBackup.Execute();
            fbBackup.ServiceOutput -= FbBackupOutput;
            logger.Info("backup finished");
        }

        public override void Restore()
        {
            // Restore overwrites the live database, so it first waits, with the user's consent,
            // until no connections remain.
            CheckNoConnectionsToDb();
            logger.Info("restore starting");
            var fbRestore = new FbRestore();
            fbRestore.ConnectionString = dbService.ConnectionString;
            fbRestore.ServiceOutput += FbBackupOutput;
            fbRestore.BackupFiles.Add(new FbBackupFile(
                                          GetBackupFile().FullPath,
                                          2048
                                          ));
            fbRestore.Verbose = true;
            // Create together with Replace lets the restore both create a missing database and
            // overwrite an existing one.
            fbRestore.Options = FbRestoreFlags.Create | FbRestoreFlags.Replace | FbRestoreFlags.IndividualCommit;
            fbRestore.Execute();
            fbRestore.ServiceOutput -= FbBackupOutput;
            logger.Info("restore finished");
        }

        public override string BackupFileName
        {
            get { return dbService.DbSettingInformation.Database + ".fbk"; }
        }

        private static void FbBackupOutput(object sender, ServiceOutputEventArgs e)
        {
            logger.Debug(e.Message);
        }
    }
}
