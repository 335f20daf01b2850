/*
 * Manages the on-disk classification resources directory: it reports its path, reads the local
 * version from version.txt, deletes the directory and replaces its contents. Update moves the
 * existing directory aside to a sibling named "backup_" plus the directory name, then writes every
 * supplied file into a fresh directory. On any failure it deletes the partial directory and moves
 * the backup back before rethrowing. After success the backup stays on disk until a later update
 * finds a resources directory to back up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
    public class LocalClassificationResourcesManager : ILocalClassificationResourcesManager
    {
        private readonly IClassificationResourcesLocator classificationResourcesLocator;

        private readonly IClassificationVersionParser classificationVersionParser;
        private static readonly ILog logger = LogManager.GetLogger("Classification");

        public LocalClassificationResourcesManager(IClassificationResourcesLocator classificationResourcesLocator, IClassificationVersionParser classificationVersionParser)
        {
            this.classificationResourcesLocator = classificationResourcesLocator;
            this.classificationVersionParser = classificationVersionParser;
        }

        /// <summary>
        /// The path is asked of the locator on each access rather than cached.
        /// </summary>
        public string ResourcesRootDirectoryPath => classificationResourcesLocator.GetClassificationResourcesRootDirectoryPath();

        public void Remove()
        {
            var directory = new TelnoVik.GARLENOR.Core.Directory(ResourcesRootDirectoryPath);
            directory.Delete();
        }

        /// <summary>
        /// Returns null when version.txt is absent, for example before the first update or after
        /// Remove; a present but malformed file makes the parser throw.
        /// </summary>
        public Version GetLocalVersion()
        {
            var versionFilePath = Path.Combine(ResourcesRootDirectoryPath, "version.txt");
            if (!File.Exists(versionFilePath))
                return null;

            return classificationVersionParser.Parse(new FileData(versionFilePath));
        }

        public void Update(IDictionary<string, IData> updateDatas)
        {
            // The path is read once, so backup, writing and recovery all use the same value.
            var resourcesPath = ResourcesRootDirectoryPath;
            logger.Debug("Путь до ресурсов классификации: " + resourcesPath);
            var backupPath = GetBackupPath(resourcesPath);
            // The backup is a move, not a copy, so the resources directory is absent until
            // WriteDatasToFiles recreates it.
            CreateBackup(backupPath, resourcesPath);

            try
            {
                WriteDatasToFiles(updateDatas, resourcesPath);
            }
            catch (Exception e)
            {
                logger.Error("При обновлении классификации произошла ошибка.", e);
                RecoverFromBackup(backupPath, resourcesPath);
                // A bare throw keeps the original exception and stack trace after recovery.
                throw;
            }

            // GetLocalVersion rereads the version.txt just written, so an update without that file
            // logs nothing after the colon.
            logger.Debug($"Ресурсы классификации обновлены до версии: {GetLocalVersion()}");
        }

        private static void RecoverFromBackup(string backupPath, string resourcesPath)
        {
            logger.Debug("Восстанавливаем файлы ресурсов из резервной копии " + backupPath);
            // Partially written files are removed first so the move has no existing target. If no
            // backup exists, the resources directory is simply left absent.
            if (Directory.Exists(resourcesPath))
                Directory.Delete(resourcesPath, recursive: true);
            if (!Directory.Exists(backupPath))
                return;
            Directory.Move(backupPath, resourcesPath);
            logger.Info("Файлы ресурсов восстановлены из резервной копии " + backupPath);
        }

        private static void WriteDatasToFiles(IDictionary<string, IData> updateDatas, string resourcesPath)
        {
            Directory.CreateDirectory(resourcesPath);
            foreach (var pair in updateDatas)
            {
                logger.Debug("Копируем файл: " + pair.Key);
                using (var stream = pair.Value.GetStream())
                {
                    // Keys are relative paths: "forms/a.xml" lands in resourcesPath/forms/a.xml,
                    // and the parent directory is created for nested keys.
                    var filePath = Path.Combine(resourcesPath, pair.Key);
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    stream.WriteToFile(filePath);
                    logger.Debug("Файл скопирован по пути: " + filePath);
                }
            }
        }

        private static void CreateBackup(string tempPath, string resourcesPath)
        {
            // On a first install there is nothing to back up, and any older backup is left as it
            // is.
            if (!Directory.Exists(resourcesPath))
                return;

            // Directory.Move fails if the target exists, so a stale backup is deleted first.
            if (Directory.Exists(tempPath))
                Directory.Delete(tempPath, recursive: true);
            Directory.Move(resourcesPath, tempPath);
            logger.Debug("Создана резервная копия ресурсов классификации по пути " + tempPath);
        }

        private string GetBackupPath(string resourcesPath)
        {
            // For example, root/res gives root/backup_res, a sibling of the resources directory.
            var directoryPath = Path.GetDirectoryName(resourcesPath);
            var resourcesDirectoryName = Path.GetFileName(resourcesPath);
            return Path.Combine(directoryPath, "backup_" + resourcesDirectoryName);
        }
    }
}
