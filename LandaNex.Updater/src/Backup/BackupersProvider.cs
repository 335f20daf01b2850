/*
 * Assembles the list of backupers for one backup run. Get validates its arguments and first adds
 * the database backupers, then one file backuper per configuration file. The database backupers
 * are the DB service's own backuper, initialised with the target directory, and a document-content
 * file backuper over the file storage location. Both helpers are lazy sequences, and AddRange in
 * Get runs them at once. The database backuper's Init and the listing of configuration files
 * therefore happen during Get, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using LandaNex.Common.Tools.IO;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;

using Directory = TelnoVik.GARLENOR.Core.Directory;
using File = TelnoVik.GARLENOR.Core.File;
using IFile = LandaNex.Common.Tools.IO.IFile;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup
{
    public class BackupersProvider : IBackupersProvider
    {
        public BackupersProvider([NotNull] IDbService dbService,
                                 [NotNull] IFileSystemUtils fileSystemUtils,
                                 [NotNull] IZippedFileRestorer zippedFileRestorer,
                                 [NotNull] IApplicationConfigurationLocation configurationLocation)
        {
            this.dbService = dbService ?? throw new ArgumentNullException(nameof(dbService));
            this.fileSystemUtils = fileSystemUtils ?? throw new ArgumentNullException(nameof(fileSystemUtils));
            this.zippedFileRestorer = zippedFileRestorer ?? throw new ArgumentNullException(nameof(zippedFileRestorer));
            this.configurationLocation = configurationLocation ?? throw new ArgumentNullException(nameof(configurationLocation));
        }

        public List<IBackuper> Get(Directory backupDirectory, IBackupSetting backupSetting, IFileStorageSettings filesStorageSettings)
        {
            if(backupDirectory == null) throw new ArgumentNullException(nameof(backupDirectory));
            if (backupSetting == null) throw new ArgumentNullException(nameof(backupSetting));
            if (filesStorageSettings == null) throw new ArgumentNullException(nameof(filesStorageSettings));

            var backupers = new List<IBackuper>();
            // AddRange drives the iterator to the end here. This runs Init on the DB backuper and
            // builds the document-content backuper before any configuration file is listed.
            backupers.AddRange(CreateDBBackupers(backupDirectory, backupSetting, filesStorageSettings));
            backupers.AddRange(CreateConfigurationBackupers(backupDirectory));
            return backupers;
        }

        private IEnumerable<IBackuper> CreateDBBackupers(Directory backupDirectory, IBackupSetting backupSetting, IFileStorageSettings filesStorageSettings)
        {
            // The value returned by Init is what goes into the list, so Init must return the
            // backuper to use.
            yield return dbService.Backuper.Init(backupDirectory);
            // The file storage location string is wrapped as a Core Directory. It is passed along
            // with the BackupRSBaseFiles setting and the same backup directory the other backupers
            // write to.
            yield return new DocumentContentFileBackuper(dbService, backupSetting.BackupRSBaseFiles, new Directory(filesStorageSettings.Location), backupDirectory, fileSystemUtils, zippedFileRestorer);
        }

        private IEnumerable<IBackuper> CreateConfigurationBackupers(Directory backupDirectory)
        {
            // Every file returned for pattern "*" under the configuration root gets its own
            // FileBackuper targeting the backup directory. The Select is only evaluated when Get's
            // AddRange enumerates it.
            return configurationLocation.RootDirectory.GetFiles("*", true)
                                             .Select(file => FileBackuper.Create(Convert(file), backupDirectory));
        }

        /// <summary>
        /// Bridges the two file abstractions by path alone. FileBackuper.Create takes the Core File
        /// type, while the configuration location yields the common IO IFile.
        /// </summary>
        private File Convert(IFile file)
        {
            return new File(file.GetPath());
        }

        #region Members

        private readonly IDbService dbService;
        private readonly IFileSystemUtils fileSystemUtils;
        private readonly IZippedFileRestorer zippedFileRestorer;
        private readonly IApplicationConfigurationLocation configurationLocation;

        #endregion
    }
}
