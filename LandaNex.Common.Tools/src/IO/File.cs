/*
 * Wraps a file path, which the constructor makes absolute, and passes existence checks, streams,
 * copies, moves and deletes to System.IO on each call. The IDirectory overloads of CopyTo and
 * MoveTo keep the file name and return the target IFile, so the caller can go on working with the
 * new location. Equality and hashing compare the full path ignoring case.
 */
namespace LandaNex.Common.Tools.IO
{
    using System;
    using System.IO;

    using JetBrains.Annotations;

    /// <summary>
    /// A file named by its full path; files are equal when their full paths are.
    /// </summary>
    public class File : IFile
    {
        public File([NotNull] string path)
        {
            fullPath = Path.GetFullPath(path);
        }

        public string GetPath()
        {
            return fullPath;
        }

        public string GetName(bool withoutExtension = false)
        {
            return withoutExtension ? Path.GetFileNameWithoutExtension(fullPath) : Path.GetFileName(fullPath);
        }

        public string GetExtension(bool withDot = false)
        {
            var extension = Path.GetExtension(fullPath);
            // Path.GetExtension returns the extension with its dot, e.g. ".xml", and the default
            // here trims the dot to give "xml". A file with no extension gives an empty string
            // either way.
            return withDot ? extension : extension.TrimStart('.');
        }

        public Stream CreateStream(
            FileMode mode = FileMode.Open,
            FileAccess access = FileAccess.ReadWrite,
            FileShare share = FileShare.Read,
            int bufferSize = 4096,
            FileOptions options = FileOptions.None)
        {
            return new FileStream(fullPath, mode, access, share, bufferSize, options);
        }

        public void CopyTo(IFile destination, bool replace = false)
        {
            System.IO.File.Copy(fullPath, destination.GetPath(), replace);
        }

        public void MoveTo(IFile destination, bool replace = false)
        {
            // File.Move is called without an overwrite flag, so replacing works by deleting the
            // target first. Without replace, an existing target makes the move throw.
            if (replace && destination.Exists)
                destination.Delete();
            System.IO.File.Move(fullPath, destination.GetPath());
        }

        public IFile CopyTo(IDirectory destination, bool replace = false)
        {
            var target = destination.GetFile(GetName());
            CopyTo(target, replace);
            return target;
        }

        public IFile MoveTo(IDirectory destination, bool replace = false)
        {
            var target = destination.GetFile(GetName());
            MoveTo(target, replace);
            return target;
        }

        public void Delete()
        {
            System.IO.File.Delete(fullPath);
        }

        public bool Exists
        {
            get { return System.IO.File.Exists(fullPath); }
        }

        public long Size
        {
            // A new FileInfo is created on each read, so the value reflects the file's size at
            // that moment.
            get { return new FileInfo(fullPath).Length; }
        }

        public IDirectory Directory
        {
            get { return new Directory(Path.GetDirectoryName(fullPath)); }
        }

        public bool Equals(IFile other)
        {
            return other != null && string.Equals(fullPath, other.GetPath(), StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IFile);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(fullPath);
        }

        public override string ToString()
        {
            return fullPath;
        }

        private readonly string fullPath;
    }
}
