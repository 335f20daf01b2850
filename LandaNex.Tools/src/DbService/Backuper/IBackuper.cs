/*
 * Backup and restore contract that also reports the total backup size and the files.
 */
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper
{
	public interface IBackuper
	{
		void Backup();

		void Restore();

		long BackupSize { get; }

		BackupFile[] BackupFiles { get; }
	}
}
