/*
 * Declares the contract for writing the data of a set of backupers into a given, non-null backup
 * directory.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup
{
    public interface IBackupDataSaver
    {
        void Save([NotNull]IEnumerable<IBackuper> backupers, [NotNull]Directory backupDirectory);
    }
}
