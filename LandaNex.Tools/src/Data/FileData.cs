/*
 * Exposes a file path as IDataWithSize; the size is read once at construction and is 0 if the file
 * does not exist at that moment.
 */
using System.IO;
using TelnoVik.GARLENOR.Core;
using File = System.IO.File;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    public class FileData : IDataWithSize
    {
        public FileData(IFile file)
        {
            filePath = file.FullPath;
            Size = file.Exists ? file.LongLength : 0;
        }

        public FileData(string filePath)
        {
            this.filePath = filePath;
            Size = File.Exists(filePath) ? new FileInfo(filePath).Length : 0;
        }

        public Stream GetStream()
        {
            // Opens a new read-only stream on each call, which the caller must dispose;
            // File.OpenRead throws if the file is missing.
            return File.OpenRead(filePath);
        }

        public long Size { get; private set; }

        /// <summary>
        /// Checked on each access, so it can change while Size stays fixed.
        /// </summary>
        public bool IsAvailable
        {
            get { return File.Exists(filePath); }
        }

        protected readonly string filePath;
    }
}
