/*
 * Writes a metadata file named "backup.data" into a backup directory, describing what each
 * backuper produced. Save reads the current database version from the DB service. GetBackupData
 * turns the backupers into a BackupData record holding that version, the local time, one item per
 * backuper and a running size total. SaveToFile then writes that record as XML. A failure while
 * writing is logged and swallowed, so the caller carries on without the metadata file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper;

using Directory = TelnoVik.GARLENOR.Core.Directory;
using File = TelnoVik.GARLENOR.Core.File;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Backup
{
    public class BackupDataSaver : IBackupDataSaver
    {
        public BackupDataSaver([NotNull] IDbService dbService, [NotNull] ILog logger)
        {
            this.dbService = dbService ?? throw new ArgumentNullException(nameof(dbService));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void Save(IEnumerable<IBackuper> backupers, Directory backupDirectory)
        {
            if (backupers == null) throw new ArgumentNullException(nameof(backupers));
            if (backupDirectory == null) throw new ArgumentNullException(nameof(backupDirectory));

            // The database version is read once, before any backuper is inspected, and stamped on
            // the whole backup.
            var backupData = GetBackupData(dbService.GetDbVersion(), backupers);
            var backupDataFile = backupDirectory.GetFile("backup.data");
            SaveToFile(backupDataFile, backupData);
        }

        private BackupData GetBackupData(Version dbVersion, IEnumerable<IBackuper> backupers)
        {
            // DateTime.Now is local time, so the stored timestamp carries no UTC offset.
            var backupData = new BackupData(dbVersion, DateTime.Now);
            foreach (var backuper in backupers)
            {
                // The item is keyed by the backuper's runtime type name. A null BackupFiles
                // becomes an empty list, so every item has a non-null Files list to serialize.
                var backupDataItem = new BackupDataItem
                    {
                        BackuperName = backuper.GetType().FullName,
                        BackuperDataSize = backuper.BackupSize,
                        Files = (backuper.BackupFiles ?? new BackupFile[] {}).ToList()
                    };
                backupData.Items.Add(backupDataItem);
                // The total is the plain sum of BackupSize over all backupers. For example, sizes
                // 100 and 250 give 350, and no backupers give 0.
                backupData.BackupTotalSize += backuper.BackupSize;
            }
            return backupData;
        }

        private void SaveToFile(File backupDataFile, BackupData backupData)
        {
            var serializer = new XmlSerializer(typeof(BackupData));
            try
            {
                // FileMode.Create replaces any existing backup.data in the directory. The using
                // block closes the stream even if serialization throws.
                using(var stream = new FileStream(backupDataFile.FullPath, FileMode.Create))
                    serializer.Serialize(stream, backupData);
            }
            catch(Exception e)
            {
                // The exception is logged here and not rethrown, so Save returns normally even
                // when no metadata file was written.
                logger.Error("Невозможно сохранить метаданные о резервной копии", e);
            }
        }

        #region Members

        private readonly IDbService dbService;
        private readonly ILog logger;

        #endregion
    }
}
