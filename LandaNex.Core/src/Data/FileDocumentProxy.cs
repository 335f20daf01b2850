/*
 * Document proxy that also carries a file name, built from an IFile, a local path, or raw data
 * with a name. Only the two file-based constructors set LocalFileFullPath; the data-based ones
 * leave it null.
 */
using System;
using System.IO;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class FileDocumentProxy : DocumentProxy, IFileDocumentProxy
    {
        public FileDocumentProxy(IFile file)
            : base(Guid.NewGuid(), new FileData(file))
        {
            FileName = file.Name;
            LocalFileFullPath = file.FullPath;
        }

        public FileDocumentProxy(string fileFullPath)
            : base(Guid.NewGuid(), new FileData(fileFullPath))
        {
            if(fileFullPath == null)
                throw new ArgumentNullException(nameof(fileFullPath));
            // Path.GetFileName keeps only the last segment, e.g. C:\in\a.xml gives a.xml.
            FileName = Path.GetFileName(fileFullPath);
            LocalFileFullPath = fileFullPath;
        }

        public FileDocumentProxy(Guid id, IDataWithSize data, [NotNull] string fileName)
            : base(id, data)
        {
            if(fileName == null)
                throw new ArgumentNullException(nameof(fileName));
            FileName = fileName;
        }

        public FileDocumentProxy(Guid id, [NotNull] byte[] content, [NotNull] string fileName)
            : base(id, content)
        {
            if(fileName == null)
                throw new ArgumentNullException(nameof(fileName));
            // Only the byte-array constructor checks the name and content length with
            // DocumentFileLengthChecker; the IDataWithSize one does not.
            DocumentFileLengthChecker.Check(fileName, content);
            FileName = fileName;
        }

        [NotNull]
        public string FileName { get; private set; }

        /// <summary>
        /// Null when the proxy was built from data rather than from a file.
        /// </summary>
        public string LocalFileFullPath { get; private set; }
    }
}
