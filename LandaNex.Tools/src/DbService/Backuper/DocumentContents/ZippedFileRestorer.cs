/*
 * Chooses which backup files replace files in storage during restore, comparing CRC32 codes read
 * through IZipCRC32Getter.
 */
using System.IO;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
    public class ZippedFileRestorer : IZippedFileRestorer
    {
        public ZippedFileRestorer(IZipCRC32Getter zipCrc32Getter, ILog logger)
        {
            this.zipCrc32Getter = zipCrc32Getter;
            this.logger = logger;
        }

        public bool IsRequiredToRestoreFile(FileInfo fileSource, FileInfo fileDestination)
        {
            // A missing destination is always restored, and no CRC32 is read for it.
            if (!fileDestination.Exists)
            {
                logger.Info("Файл " + fileDestination.FullName + " отсутствует. Восстанавливаем его из бэкапа (" + fileSource.FullName + ")");
                return true;
            }
            var fileSourceCrc = zipCrc32Getter.FindCrc32(fileSource.FullName, logger);
            var fileDestinationCrc = zipCrc32Getter.FindCrc32(fileDestination.FullName, logger);
            // The file is restored when the backup's code is known and the destination's is
            // unknown or different. If the backup's code is null, the file is kept. For example,
            // backup 0x1A against destination null gives true, and backup null against anything
            // gives false.
            if (fileSourceCrc != null &&
                (fileDestinationCrc == null || fileSourceCrc.Value != fileDestinationCrc.Value))
            {
                logger.Info("У файла " + fileDestination.FullName + " отсутствует CRC32 код либо он не совпадает с CRC32 кодом резервного файла. Восстанавливаем его из бэкапа (" + fileSource.FullName + ")");
                return true;
            }
            logger.Info("Файл " + fileDestination.FullName + " не требует восстановления из бэкапа.");
            return false;
        }

        private readonly IZipCRC32Getter zipCrc32Getter;
        private readonly ILog logger;
    }
}
