/*
 * Backs up and restores a SQL Server database with BACKUP and RESTORE statements. The backup file
 * is named after the database, with characters invalid in file names replaced by underscores, plus
 * ".bak".
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper
{
    internal class MsSqlBackuper : DbBackuperBase
    {
        public MsSqlBackuper(IDbService dbService, [NotNull] IFileSystemUtils fileSystemUtils) : base(dbService)
        {
            if (fileSystemUtils == null)
                throw new System.ArgumentNullException("fileSystemUtils");
            this.fileSystemUtils = fileSystemUtils;
        }

        public override void Backup()
        {
            using (var connection = dbService.CreateConnection())
                dbService.ExecuteCommands(connection, new[] {string.Format(backupCommand, MSSqlService.EscapeIdentifier(Database), MSSqlService.EscapeLiteral(GetBackupFile().FullPath))});
        }

        public override void Restore()
        {
            // Restore runs from master because the target database cannot be in use by this
            // connection. The cast means dbService must be an MSSqlService.
            using (var connection = ((MSSqlService)dbService).CreateConnectionToMasterDb())
                dbService.ExecuteCommands(connection,
                                          new[]
                                             {
                                                 string.Format(singleUserModeCommand, MSSqlService.EscapeIdentifier(Database)),
                                                 string.Format(restoreCommand, MSSqlService.EscapeIdentifier(Database), MSSqlService.EscapeLiteral(GetBackupFile().FullPath)),
                                                 string.Format(multiUserModeCommand, MSSqlService.EscapeIdentifier(Database))
                                             });
        }

        public override string BackupFileName
        {
            get { return fileSystemUtils.ReplaceInvalidFileNameCharsWithUnderscore(Database) + ".bak"; }
        }

        private string Database { get { return dbService.DbSettingInformation.Database; } }

        private readonly IFileSystemUtils fileSystemUtils;
        private const string backupCommand = "BACKUP DATABASE [{0}] TO DISK = '{1}' WITH COPY_ONLY";
        private const string restoreCommand = "RESTORE DATABASE [{0}] FROM DISK = '{1}'";
        /// <summary>
        /// SINGLE_USER WITH ROLLBACK IMMEDIATE ends other sessions and rolls back their open
        /// transactions so RESTORE can take the database. MULTI_USER afterwards opens it to all
        /// users again.
        /// </summary>
        private const string singleUserModeCommand = "USE [master] ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;";
        private const string multiUserModeCommand = "USE [master] ALTER DATABASE [{0}] SET MULTI_USER;";
    }
}
