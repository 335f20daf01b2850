/*
 * Declares how the list of backupers is obtained from a backup directory, a backup setting and
 * file storage settings; all three arguments and the returned list are annotated as non-null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup
{
    public interface IBackupersProvider
    {
        /// <summary>
        /// The suppression silences the GARLENORNamespace analysis rule for this member only.
        /// </summary>
        [NotNull, System.Diagnostics.CodeAnalysis.SuppressMessage("GARLENOR", "GARLENORNamespace", Justification = "Нужен, потому что имя принадлежит классу и находится пространстве имен?")]
        List<IBackuper> Get([NotNull]Directory backupDirectory, [NotNull]IBackupSetting backupSetting, [NotNull]IFileStorageSettings filesStorageSettings);
    }
}
