/*
 * Builds a BackupManager and all its collaborators for one database service and its settings. Each
 * call makes new instances, and the restorer and data saver share one log4net logger named
 * "Backup".
 */
using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Tools.UserNameProviders;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup
{
    public class BackupManagerFactory : IBackupManagerFactory
    {
        public IBackupManager Create(IDbService dbServiceForBackup, IBackupSetting backupSetting, IFileStorageSettings filesStorageSettings)
        {
            var logger = LogManager.GetLogger("Backup");
            // Used only by BackupDirectoryProvider, to choose where backups go.
            var userNameProvider = new LandaNexUserNameProvider(new UserNameProvider(), new GuidGenerator(), ApplicationLocation.InstallationLocation);
            // The same database service feeds both the backupers and BackupDataSaver.
            var backupersProvider = new BackupersProvider(dbServiceForBackup, new FileSystemUtils(),
                                                          new ZippedFileRestorer(new ZipCRC32Getter(), logger),
                                                          ApplicationLocation.ConfigurationLocation);
            return new BackupManager(new BackupDirectoryProvider(userNameProvider), backupersProvider,
                                     new BackupDataSaver(dbServiceForBackup, logger), backupSetting, filesStorageSettings);
        }
    }
}
