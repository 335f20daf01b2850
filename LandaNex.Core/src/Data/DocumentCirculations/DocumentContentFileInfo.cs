/*
 * Read-only record of where a document's content file lives: the document id, file path, size and
 * creation time, all set once in the constructor and exposed through getters.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class DocumentContentFileInfo
    {
        public DocumentContentFileInfo(Guid documentId, [NotNull] string path, long fileSize, DateTime fileCreateTime)
        {
            id = documentId;
            this.path = path;
            this.fileSize = fileSize;
            this.fileCreateTime = fileCreateTime;
        }

        /// <summary>
        /// Used only when NHibernate builds the object; the fields keep their default values until
        /// the mapper fills them.
        /// </summary>
        [OnlyForNHibernate]
        private DocumentContentFileInfo()
        {
        }

        public Guid Id
        {
            get { return id; }
        }

        [NotNull]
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
