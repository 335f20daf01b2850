/*
 * Immutable row describing one stored document content file: the document id, its path relative to
 * the file storage directory, and the size and creation time recorded in the database.
 * DocumentContentFileBackuper compares the recorded size with the real file and copies the file by
 * its relative path.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
    public class BackupDocumentContentFileInfo
    {
        public BackupDocumentContentFileInfo(Guid documentId, string path, long fileSize, DateTime fileCreateTime)
        {
            id = documentId;
            this.path = path;
            this.fileSize = fileSize;
            this.fileCreateTime = fileCreateTime;
        }

        public Guid Id
        {
            get { return id; }
        }

        public string Path
        {
            get { return path; }
        }

        public long FileSize
        {
            get { return fileSize; }
        }

        public DateTime FileCreateTime
        {
            get { return fileCreateTime; }
        }

        private readonly Guid id;
        private readonly string path;
        private readonly long fileSize;
        private readonly DateTime fileCreateTime;
    }
}
