/*
 * Pairs a backup manager with the update commands selected for a database, exposing the tuple's
 * items under named properties.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Commands;
using TelnoVik.GARLENOR.LandaNex.Updater.Backup;


namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    public class UpdatesInfo : LandaNexTuple<IBackupManager, ICommand[]>
    {
        public UpdatesInfo(IBackupManager backupManager, ICommand[] updateCommands) : base(backupManager, updateCommands)
        {
        }
        public IBackupManager BackupManager
        {
            get { return Item1; }
        }

        /// <summary>
        /// The order of this array is the order in which InitDbAndExecuteUpdates runs the commands.
        /// </summary>
        public ICommand[] Commands
        {
            get { return Item2; }
        }
    }
}
