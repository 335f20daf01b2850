/*
 * Declares a lookup that turns a non-null backup setting into the non-null directory used for
 * backups.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup
{
    public interface IBackupDirectoryProvider
    {
        [NotNull]Directory Get([NotNull]IBackupSetting backupSetting);
    }
}
