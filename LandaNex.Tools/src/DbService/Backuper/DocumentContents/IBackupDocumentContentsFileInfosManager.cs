/*
 * Lists the stored document content file records for one storage location.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
    public interface IBackupDocumentContentsFileInfosManager
    {
        IList<BackupDocumentContentFileInfo> GetFileInfos(DocumentContentLocation location);
    }
}
