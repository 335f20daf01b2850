/*
 * Base for database backupers. A caller first points it at a backup file with one of the two Init
 * methods. Subclasses then implement Backup and Restore against that file through GetBackupFile,
 * which throws FieldIsNullException if Init was never called. Subclasses also supply
 * BackupFileName, which is used when Init receives a directory. Before a restore, a subclass may
 * call CheckNoConnectionsToDb to wait until the database has no open sessions.
 */
using log4net;
using System;
using System.Windows.Forms;
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper
{
    public abstract class DbBackuperBase : IDbBackuper
    {
        protected static readonly ILog logger = LogManager.GetLogger("Updater");

        protected DbBackuperBase([NotNull] IDbService dbService)
        {
            if (dbService == null)
                throw new ArgumentNullException("dbService");
            this.dbService = dbService;
        }

        #region IDbBackuper members

        /// <summary>
        /// Returns this so the call can be chained, e.g. Init(file).Backup().
        /// </summary>
        public IDbBackuper Init(File backupFileNew)
        {
            BackupFile = backupFileNew;
            return this;
        }

        public IDbBackuper Init(Directory backupDirectory)
        {
            // BackupFileName is abstract, so the subclass decides the name. It is read once here
            // and stored, so later changes to the settings do not rename the target.
            BackupFile = backupDirectory.GetFile(BackupFileName);
            return this;
        }

        public long BackupSize
        {
            get
            {
                // Reads the file through GetBackupFile, so asking for the size before Init throws
                // instead of returning 0. A file that is set but absent gives 0.
                var backupFile = GetBackupFile();
                if (!backupFile.Exists)
                    return 0;
                return backupFile.LongLength;
            }
        }

        public BackupFile[] BackupFiles
        {
            get { return new[] {new BackupFile(BackupFile)}; }
        }

        public File BackupFile { get; private set; }

        #endregion

        protected void CheckNoConnectionsToDb()
        {
            // Pools are cleared first so idle pooled connections of this process are not counted.
            // The loop re-reads the count after every Retry and ends once it is 0 or less; Cancel
            // aborts with an exception.
            dbService.ClearAllPools();
            for (var connectionCount = dbService.GetConnectionCount(); connectionCount > 0;
                 connectionCount = dbService.GetConnectionCount())
                if (DialogResult.Cancel ==
                    MessageBox.Show(
                        string.Format(
                            "Обнаружено, что к базе имеется {0} активных соединений.\nДля восстановления базы необходимо, чтобы все соединения были закрыты.\n",
                            connectionCount), "Восстановление базы данных",
                        MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1))
                    throw new Exception("Восстановление базы отменено пользователем");
        }

        [NotNull]
        protected File GetBackupFile()
        {
            // NOTE: Сделали кастомный Exception для того чтобы отделить его от обычных NullException
            if (BackupFile == null)
                throw new Tools.Exceptions.FieldIsNullException("backupFile");
            return BackupFile;
        }

        #region Abstract members

        public abstract void Backup();
        public abstract void Restore();
        public abstract string BackupFileName { get; }

        protected IDbService dbService { get; private set; }
        #endregion
    }
}
