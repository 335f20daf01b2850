/*
 * Runs the backup as one step of the update command sequence, under a user-facing title.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Commands;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup.Commands
{
    /// <summary>
    /// Backs the database up before the updates run.
    /// </summary>
    public class BackupCommand : Command
    {
        public BackupCommand([NotNull] IBackupManager backupManager)
            : base("Резервное копирование базы данных")
        {
            this.backupManager = backupManager ?? throw new ArgumentNullException(nameof(backupManager));
        }

        public override void Execute()
        {
            // Exceptions from the backup leave Execute unhandled and reach whatever runs the
            // command.
            backupManager.Backup();
        }

        private readonly IBackupManager backupManager;
    }
}
