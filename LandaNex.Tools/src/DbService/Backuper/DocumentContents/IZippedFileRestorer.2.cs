/*
 * Decides from a source and a destination FileInfo whether the file needs restoring.
 */
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
	public interface IZippedFileRestorer
	{
		bool IsRequiredToRestoreFile(FileInfo fileSource, FileInfo fileDestination);
	}
}
