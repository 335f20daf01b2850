/*
 * Backs up one file by copying it between a source directory and a backup directory under the same
 * name. Create picks NullFileBackuper when the file does not exist yet.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper
{
    public class FileBackuper : IBackuper
    {
        private readonly Core.File backupFile;
        private readonly Core.File sourceFile;

        internal FileBackuper(Core.Directory sourceDirectory, Core.Directory backupDirectory, string filename)
        {
            sourceFile = sourceDirectory.GetFile(filename);
            backupFile = backupDirectory.GetFile(filename);
        }

        public void Backup()
        {
            // The previous backup is deleted before copying. Restore deletes the source the same
            // way before copying back.
            backupFile.Delete();

            sourceFile.CopyTo(backupFile);
        }

        public void Restore()
        {
            sourceFile.Delete();

            backupFile.CopyTo(sourceFile);
        }

        /// <summary>
        /// Returns 0 when the backup file is missing, e.g. before the first Backup.
        /// </summary>
        public long BackupSize { get { return backupFile == null || !backupFile.Exists ? 0 : backupFile.LongLength; } }
        public BackupFile[] BackupFiles { get { return new[] {new BackupFile(backupFile)}; } }

        ///<summary>
        ///Создает бэкапер для файла. Если файл не существует, создается специальный бэкапер для работы с несуществующими файлами.
        ///</summary>
        public static IBackuper Create(Core.File file, Core.Directory backupDirectory)
        {
            if (file.Exists)
                return new FileBackuper(file.Directory, backupDirectory, file.Name);

            return new NullFileBackuper(file);
        }
    }
}
