/*
 * Picks a fresh backup directory for each run: the configured backups location, then a
 * subdirectory named after the current user, then one named by the current local time.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Tools.UserNameProviders;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup
{
    public class BackupDirectoryProvider : IBackupDirectoryProvider
    {
        public BackupDirectoryProvider([NotNull] IKELiteUserNameProvider userNameProvider)
        {
            this.userNameProvider = userNameProvider ?? throw new ArgumentNullException(nameof(userNameProvider));
        }

        public Directory Get(IBackupSetting backupSetting)
        {
            if(backupSetting == null) throw new ArgumentNullException(nameof(backupSetting));

            var userBackupDir = new Directory(backupSetting.BackupsLocation).GetDirectory(userNameProvider.Name);

            // The time part uses dashes instead of colons so it can serve as a directory name. It
            // has one-second resolution, so two calls within the same second yield the same
            // directory.
            var now = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
            return userBackupDir.GetDirectory(now);
        }

        #region Members

        private readonly IKELiteUserNameProvider userNameProvider;

        #endregion
    }
}
