/*
 * Declares backup and restore operations, a flag saying whether restore is possible, and the
 * backup directory.
 */
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup
{
    public interface IBackupManager
    {
        void Backup();
        void Restore();
        bool CanRestore { get; }
        Directory BackupDirectory { get; }
    }
}
