/*
 * Contract that lists BackupDocumentContentFileInfo entries for one DocumentContentLocation, such
 * as Blob or FileSystem.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
	public interface IBackupDocumentContentsFileInfosManager
	{
		IList<BackupDocumentContentFileInfo> GetFileInfos(DocumentContentLocation location);
	}
}
