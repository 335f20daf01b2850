/*
 * Backs up and restores the files that hold document contents outside the database. Backup asks
 * the database for the file records kept in the file system and copies each existing file from the
 * storage directory. The copies go into a subdirectory of the backup directory named after the
 * storage directory, and the copied files and their total size are recorded. Restore copies that
 * subdirectory back over the storage directory, and IZippedFileRestorer decides for each file
 * whether it must be replaced. Both methods do nothing when file storage backup is switched off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
    public class DocumentContentFileBackuper : IBackuper
    {
        public DocumentContentFileBackuper(IDbService dbService,
                                           bool filesStorageBackupRequired,
                                           Core.Directory filesStorageDirectory,
                                           Core.Directory backupDirectory,
                                           IFileSystemUtils fileSystemUtils,
                                           IZippedFileRestorer zippedFileRestorer)
        {
            this.dbService = dbService;
            this.filesStorageBackupRequired = filesStorageBackupRequired;
            this.filesStorageDirectory = filesStorageDirectory;
            this.fileSystemUtils = fileSystemUtils;
            this.zippedFileRestorer = zippedFileRestorer;
            // The backup target takes the storage directory's name, e.g. storage "Files" and
            // backup "D:\Bak" give "D:\Bak\Files". Restore reads from the same place.
            filesBackupDirectory = backupDirectory.GetDirectory(filesStorageDirectory.Name);
        }

        public void Backup()
        {
            if (!filesStorageBackupRequired)
            {
                logger.Info("Создание резервной копии файлов с контентами отключено в настройках (Backup\\BackupRSBaseFiles)");
                return;
            }
            // Errors from the query are logged and rethrown, so a database failure aborts the
            // backup before any folder is created.
            var backupFileInfos = GetBackupFileInfos();
            if (backupFileInfos.Count == 0)
            {
                logger.Info("Создание резервной копии файлов с контентами не требуется");
                return;
            }

            logger.Info(string.Format("Найдено файлов для резервного копирования: {0}", backupFileInfos.Count));
            logger.Info(string.Format("Резервное копирование файлов из \"{0}\" в \"{1}\"", filesStorageDirectory.FullPath,
                                      filesBackupDirectory.FullPath));

            // The folder is created only once there is something to copy. A failure here is logged
            // and rethrown.
            CreateBackupFolder();

            var counter = 1;
            var backupFileResultStat = new List<BackupFile>();
            foreach (var fileInfo in backupFileInfos)
            {
                // counter++ gives the 1-based position, e.g. the third of five files is logged as
                // "3 из 5".
                logger.Info(string.Format("Копируется {0} ({1} из {2})", fileInfo.Path, counter++, backupFileInfos.Count));
                backupFileResultStat.Add(CreateBackupFile(fileInfo, filesStorageDirectory.FullPath, filesBackupDirectory.FullPath));
            }
            // CreateBackupFile returns null for a missing source file, and the count and size sum
            // are taken over what NotNulls yields. For example, 3 records with one file missing
            // log "Скопировано 2 из 3".
            var usedBackupFiles = backupFileResultStat.NotNulls().ToArray();
            var usedBackupFileSizeSummary = usedBackupFiles.Sum(file => file.Filesize);
            logger.Info(string.Format("Скопировано {0} из {1} файлов общим размером {2} байт.", usedBackupFiles.Length,
                                      backupFileInfos.Count, usedBackupFileSizeSummary));
            // These stay at their defaults (null and 0) if Backup returned early or was never
            // called.
            BackupFiles = usedBackupFiles;
            BackupSize = usedBackupFileSizeSummary;
        }

        public void Restore()
        {
            if (!filesStorageBackupRequired)
            {
                logger.Info("Создание резервной копии файлов с контентами отключено в настройках (Backup\\BackupRSBaseFiles)");
                return;
            }

            logger.Info("Запуск восстановления файлов из резервного хранилища.");

            // Without a backup subdirectory there is nothing to copy, so restore ends without
            // touching the storage directory.
            if (!filesBackupDirectory.Exists)
            {
                logger.Info(String.Format("Директория с резервными файлами не существует ({0}).", filesBackupDirectory.FullPath));
                return;
            }

            // IsRequiredToRestoreFile is passed as the decision for each file, and it takes the
            // backup file and its counterpart in storage.
            fileSystemUtils.CopyDirectory(new DirectoryInfo(filesBackupDirectory.FullPath),
                                           new DirectoryInfo(filesStorageDirectory.FullPath),
                                           zippedFileRestorer.IsRequiredToRestoreFile);
        }

        public long BackupSize { get; private set; }
        public BackupFile[] BackupFiles { get; private set; }

        private BackupFile CreateBackupFile(BackupDocumentContentFileInfo fileInfo, string sourceBasePath, string backupBasePath)
        {
            var sourceFile = new Core.File(Path.Combine(sourceBasePath, fileInfo.Path));
            if (!sourceFile.Exists)
            {
                logger.Warn("  Файл \"" + fileInfo.Path + "\" не найден");
                return null;
            }
            // A size that differs from the database record is only logged; the file is still
            // copied.
            if (sourceFile.LongLength != fileInfo.FileSize)
                logger.Warn(string.Format("  Размер файла \"{0}\" ({1}) не совпадает с сохраненным в БД ({2})", fileInfo.Path, sourceFile.LongLength, fileInfo.FileSize));

            var backupFile = new Core.File(Path.Combine(backupBasePath, fileInfo.Path));
            sourceFile.CopyTo(backupFile);

            // The reported size is read from the copy just written, not from the database record.
            return new BackupFile
            {
                Filename = backupFile.FullPath,
                Filesize = backupFile.LongLength
            };
        }

        private void CreateBackupFolder()
        {
            try
            {
                filesBackupDirectory.Create();
            }
            catch (Exception ex)
            {
                logger.Error("Невозможно создать папку для резервной копии файлов", ex);
                throw;
            }
        }

        private IList<BackupDocumentContentFileInfo> GetBackupFileInfos()
        {
            var backupDocumentContentsFileInfosManager = new BackupDocumentContentsFileInfosManager(dbService);
            try
            {
                return backupDocumentContentsFileInfosManager.GetFileInfos(DocumentContentLocation.FileSystem);
            }
            catch (Exception ex)
            {
                logger.Error("Ошибка при получении списка файлов с контентами для создания резервной копии", ex);
                throw;
            }
        }

        private static readonly ILog logger = LogManager.GetLogger("Updater");
        private readonly IDbService dbService;
        private readonly bool filesStorageBackupRequired;
        private readonly Core.Directory filesBackupDirectory;
        private readonly Core.Directory filesStorageDirectory;
        private readonly IFileSystemUtils fileSystemUtils;
        private readonly IZippedFileRestorer zippedFileRestorer;
    }
}
