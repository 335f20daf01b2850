/*
 * Looks up a CRC32 for a file path, logging to the given ILog; the nullable long allows no result.
 */
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
	public interface IZipCRC32Getter
	{
		long? FindCrc32(string filePath, ILog log);
	}
}
