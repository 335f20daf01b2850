/*
 * Reads a CRC32 through DotNetZipCompression from a file opened for reading.
 */
using System.IO;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
    public class ZipCRC32Getter : IZipCRC32Getter
    {
        public long? FindCrc32(string filePath, ILog log)
        {
            // The file is opened outside the try, so a missing or locked file throws to the caller
            // instead of yielding null.
            using (var zipFileStream = File.OpenRead(filePath))
            {
                try
                {
                    return (long?)dotNetZipCompression.GetCRC32(zipFileStream);
                }
                catch (System.Exception ex)
                {
                    // Any failure while reading the code is logged and turned into null.
                    log.Error(string.Format("Не удалось получить CRC32 для файла {0}.\n{1}", filePath, ex));
                    return null;
                }
            }

        }

        private readonly DotNetZipCompression dotNetZipCompression = new DotNetZipCompression();
    }
}
