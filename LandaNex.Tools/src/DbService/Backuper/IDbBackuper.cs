/*
 * IBackuper for a database, initialized from either a File or a Directory; both Init overloads
 * return the backuper, so calls can chain, and BackupFile may be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper
{
	public interface IDbBackuper : IBackuper
	{
		IDbBackuper Init(File backupFile);

		IDbBackuper Init(Directory backupDirectory);

		[CanBeNull]
		File BackupFile { get; }

		string BackupFileName { get; }
	}
}
