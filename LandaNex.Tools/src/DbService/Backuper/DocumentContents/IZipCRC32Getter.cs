/*
 * Gets a file's CRC32, or null when it cannot be read.
 */
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
    public interface IZipCRC32Getter
    {
        long? FindCrc32(string filePath, ILog log);
    }
}
