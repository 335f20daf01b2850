/*
 * Wraps a directory path, which the constructor makes absolute once, and builds File and Directory
 * objects for the entries under it. Copy and move work recursively through the IFile and
 * IDirectory interfaces. Equality and hashing compare the full path ignoring case, so instances
 * made from different relative forms of the same path are equal. Nothing is cached except the
 * path: existence checks and listings read the disk on each call.
 */
namespace LandaNex.Common.Tools.IO
{
    using System;
    using System.IO;
    using System.Linq;

    using JetBrains.Annotations;

    /// <summary>
    /// A directory named by its full path; directories are equal when their full paths are.
    /// </summary>
    public class Directory : IDirectory
    {
        public Directory([NotNull] string path)
        {
            // GetFullPath resolves a relative path against the current directory at construction
            // time, so a later change of the current directory does not move this object.
            fullPath = Path.GetFullPath(path);
        }

        public string GetPath()
        {
            return fullPath;
        }

        public string GetName()
        {
            // Trailing separators are trimmed first, because GetFileName returns an empty string
            // for a path that ends with one; e.g. "C:\data\" gives "data".
            return Path.GetFileName(fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        public IFile GetFile(string name, bool mustExist = false)
        {
            var file = new File(Path.Combine(fullPath, name));
            if (mustExist && !file.Exists)
                throw new FileNotFoundException("File not found", file.GetPath());
            return file;
        }

        public IFile[] GetFiles(string mask = "*", bool searchInSubDirectories = false)
        {
            return System.IO.Directory.GetFiles(fullPath, mask, SearchOptionFor(searchInSubDirectories))
                .Select(path => (IFile) new File(path))
                .ToArray();
        }

        public IDirectory GetSubDirectory(string name, bool mustExist = false)
        {
            var directory = new Directory(Path.Combine(fullPath, name));
            if (mustExist && !directory.Exists)
                throw new DirectoryNotFoundException(directory.GetPath());
            return directory;
        }

        public IDirectory[] GetSubDirectories(string mask = "*", bool searchInSubDirectories = false)
        {
            return System.IO.Directory.GetDirectories(fullPath, mask, SearchOptionFor(searchInSubDirectories))
                .Select(path => (IDirectory) new Directory(path))
                .ToArray();
        }

        public void Create()
        {
            System.IO.Directory.CreateDirectory(fullPath);
        }

        public void CopyTo(IDirectory destination, bool replaceFiles = false)
        {
            // The destination is created first so that files can be copied into it. Each
            // subdirectory then recurses into a subdirectory of the same name under the
            // destination. With replaceFiles false, an existing target file makes File.Copy throw,
            // and copying stops at that point.
            destination.Create();
            foreach (var file in GetFiles())
                file.CopyTo(destination, replaceFiles);
            foreach (var subDirectory in GetSubDirectories())
                subDirectory.CopyTo(destination.GetSubDirectory(subDirectory.GetName()), replaceFiles);
        }

        public void MoveTo(IDirectory destination, bool replaceFiles = false)
        {
            // Move is a copy followed by a recursive delete of the source, so the source is
            // deleted only if the whole copy finished without throwing.
            CopyTo(destination, replaceFiles);
            Delete();
        }

        public void Delete()
        {
            System.IO.Directory.Delete(fullPath, true);
        }

        public bool Exists
        {
            get { return System.IO.Directory.Exists(fullPath); }
        }

        public bool IsRoot
        {
            // GetDirectoryName returns null for a root such as "C:\"; that is how a root is
            // detected here, and Parent of a root returns this same instance.
            get { return Path.GetDirectoryName(fullPath) == null; }
        }

        public IDirectory Parent
        {
            get { return IsRoot ? this : new Directory(Path.GetDirectoryName(fullPath)); }
        }

        public bool Equals(IDirectory other)
        {
            return other != null && string.Equals(fullPath, other.GetPath(), StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IDirectory);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(fullPath);
        }

        public override string ToString()
        {
            return fullPath;
        }

        private static SearchOption SearchOptionFor(bool searchInSubDirectories)
        {
            return searchInSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
        }

        private readonly string fullPath;
    }
}
