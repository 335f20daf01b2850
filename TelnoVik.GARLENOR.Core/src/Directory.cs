using System;
using System.IO;

namespace TelnoVik.GARLENOR.Core
{
    /// <summary>
    /// A directory named by its full path; creating the object does not create the directory on disk.
    /// </summary>
    public class Directory
    {
        public Directory([NotNull] string path)
        {
            fullPath = Path.GetFullPath(path);
        }

        /// <summary>
        /// The process's current working directory.
        /// </summary>
        [NotNull]
        public static Directory CurrentDirectory
        {
            get { return new Directory(Environment.CurrentDirectory); }
        }

        [NotNull]
        public string FullPath
        {
            get { return fullPath; }
        }

        [NotNull]
        public string Name
        {
            get { return Path.GetFileName(fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)); }
        }

        public bool Exists
        {
            get { return System.IO.Directory.Exists(fullPath); }
        }

        [NotNull]
        public File GetFile([NotNull] string fileName)
        {
            return new File(Path.Combine(fullPath, fileName));
        }

        [NotNull]
        public Directory GetDirectory([NotNull] string directoryName)
        {
            return new Directory(Path.Combine(fullPath, directoryName));
        }

        /// <summary>
        /// Creates the directory with its missing parents; an existing one is left as it is.
        /// </summary>
        public void Create()
        {
            System.IO.Directory.CreateDirectory(fullPath);
        }

        /// <summary>
        /// Deletes the directory with everything in it; a missing one is no error.
        /// </summary>
        public void Delete()
        {
            if(Exists)
                System.IO.Directory.Delete(fullPath, true);
        }

        public override string ToString()
        {
            return fullPath;
        }

        private readonly string fullPath;
    }
}
