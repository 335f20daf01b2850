/*
 * Decides, for a backup file and its destination, whether the destination must be restored.
 */
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
    public interface IZippedFileRestorer
    {
        bool IsRequiredToRestoreFile(FileInfo fileSource, FileInfo fileDestination);
    }
}
