/*
 * Handles a file that did not exist when backup began. Backup does nothing, and Restore deletes
 * the file so it is absent again. Size and file info reflect the file's current state.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper
{
    internal class NullFileBackuper : IBackuper
    {
        private readonly Core.File file;

        internal NullFileBackuper(Core.File file)
        {
            this.file = file;
        }

        public void Backup()
        {
        }

        public void Restore()
        {
            file.Delete();
        }

        public long BackupSize { get { return !file.Exists ? 0 : file.LongLength; } }
        public BackupFile[] BackupFiles { get { return new[] {new BackupFile(file)}; } }
    }
}
