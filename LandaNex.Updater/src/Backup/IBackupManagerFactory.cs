/*
 * Declares a factory that builds a backup manager from the database service to back up, the backup
 * setting and the file storage settings; the annotations mark every argument and the result as
 * non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup
{
    public interface IBackupManagerFactory
    {
        [NotNull]IBackupManager Create([NotNull]IDbService dbServiceForBackup, [NotNull]IBackupSetting backupSetting, [NotNull]IFileStorageSettings filesStorageSettings);
    }
}
