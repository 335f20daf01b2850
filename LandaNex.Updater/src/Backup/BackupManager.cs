/*
 * Makes one backup and restores from it. Backup asks the directory provider for a target, creates
 * it, gets backupers bound to it, runs each one, saves their data and only then records the
 * directory. Restore uses that recorded directory, so it works only after a Backup on the same
 * instance has completed.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup
{
    /// <summary>
    /// Backs up into the directory the settings name and restores from the last backup made.
    /// </summary>
    public class BackupManager : IBackupManager
    {
        public BackupManager([NotNull] IBackupDirectoryProvider backupDirectoryProvider,
                             [NotNull] IBackupersProvider backupersProvider,
                             [NotNull] IBackupDataSaver backupDataSaver,
                             [NotNull] IBackupSetting backupSetting,
                             [NotNull] IFileStorageSettings fileStorageSettings)
        {
            this.backupDirectoryProvider = backupDirectoryProvider ?? throw new ArgumentNullException(nameof(backupDirectoryProvider));
            this.backupersProvider = backupersProvider ?? throw new ArgumentNullException(nameof(backupersProvider));
            this.backupDataSaver = backupDataSaver ?? throw new ArgumentNullException(nameof(backupDataSaver));
            this.backupSetting = backupSetting ?? throw new ArgumentNullException(nameof(backupSetting));
            this.fileStorageSettings = fileStorageSettings ?? throw new ArgumentNullException(nameof(fileStorageSettings));
        }

        public void Backup()
        {
            var directory = backupDirectoryProvider.Get(backupSetting);
            directory.Create();
            var backupers = backupersProvider.Get(directory, backupSetting, fileStorageSettings);
            foreach(var backuper in backupers)
                backuper.Backup();
            // Runs only after every backuper has finished; an exception from any of them skips the
            // save and the assignment below.
            backupDataSaver.Save(backupers, directory);
            // Assigned last, so CanRestore becomes true only once the whole backup, data save
            // included, succeeded.
            BackupDirectory = directory;
        }

        public void Restore()
        {
            // A failed or never started Backup leaves BackupDirectory null, which lands here.
            if(!CanRestore)
                throw new InvalidOperationException("Резервная копия не создавалась.");
            // Backupers are built again for the stored directory rather than kept from Backup.
            foreach(var backuper in backupersProvider.Get(BackupDirectory, backupSetting, fileStorageSettings))
                backuper.Restore();
        }

        /// <summary>
        /// Also guards Restore, which throws when this is false.
        /// </summary>
        public bool CanRestore => BackupDirectory != null;

        public Directory BackupDirectory { get; private set; }

        private readonly IBackupDirectoryProvider backupDirectoryProvider;
        private readonly IBackupersProvider backupersProvider;
        private readonly IBackupDataSaver backupDataSaver;
        private readonly IBackupSetting backupSetting;
        private readonly IFileStorageSettings fileStorageSettings;
    }
}
