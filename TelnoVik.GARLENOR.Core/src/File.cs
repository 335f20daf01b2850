/*
 * Wraps one path, made absolute at construction, and reads length, attributes and content from
 * disk on every access rather than keeping them. Write and AppendString create the parent
 * directory first; the copy, move and append members do not. Equality, ordering and hashing all
 * compare the full path ordinally without case.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace TelnoVik.GARLENOR.Core
{
    /// <summary>
    /// A file named by its full path. Writing creates the file's directory when it is missing.
    /// Files compare and equal by full path, ignoring case as Windows does.
    /// </summary>
    public class File : IFile
    {
        public File([NotNull] string path)
        {
            // A relative path is resolved against the current directory now, so later changes of
            // the working directory do not move this file.
            fullPath = Path.GetFullPath(path);
        }

        public string ReadString(int codePage)
        {
            return Content.DecodeString(codePage);
        }

        public void WriteString(string s, int codePage)
        {
            Write(BinaryData.EncodeString(s, codePage, false));
        }

        public void AppendString(string s, int codePage)
        {
            // The parent directory is created first, because FileMode.Append creates a missing
            // file but not a missing folder.
            Directory.Create();
            using(FileStream stream = GetStream(FileMode.Append))
            {
                // GetBytes writes no byte order mark, so appended text joins the file without a
                // preamble in the middle.
                byte[] bytes = Encoding.GetEncoding(codePage).GetBytes(s);
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        public File CopyTo(Directory destinationDirectory)
        {
            return CopyTo(destinationDirectory.GetFile(Name));
        }

        public File CopyTo(File destination)
        {
            System.IO.File.Copy(fullPath, destination.FullPath, true);
            return destination;
        }

        public File MoveTo(File destination)
        {
            // Unlike CopyTo, this does not overwrite: System.IO.File.Move throws when the
            // destination already exists.
            System.IO.File.Move(fullPath, destination.FullPath);
            return destination;
        }

        public File MoveTo(Directory destinationDirectory)
        {
            return MoveTo(destinationDirectory.GetFile(Name));
        }

        /// <summary>
        /// Adds the appendee's content to the end of this file.
        /// </summary>
        public void Append(File appendee)
        {
            // This file is created if missing, but its directory is not; the appendee must exist,
            // since FileMode.Open throws otherwise.
            using(FileStream stream = GetStream(FileMode.Append))
            using(FileStream appendeeStream = appendee.GetStream(FileMode.Open))
                appendeeStream.CopyTo(stream);
        }

        public void Delete()
        {
            System.IO.File.Delete(fullPath);
        }

        public FileStream GetStream(FileMode fileMode)
        {
            return new FileStream(fullPath, fileMode);
        }

        public BinaryWriter GetWriter(FileMode fileMode)
        {
            return new BinaryWriter(GetStream(fileMode));
        }

        /// <summary>
        /// Replaces the file's content with all of the data, whatever its position.
        /// </summary>
        public void Write(BinaryData content)
        {
            // Creating the directory first lets a file be written into a tree that does not yet
            // exist; WriteAllBytes then creates or truncates the file.
            Directory.Create();
            System.IO.File.WriteAllBytes(fullPath, content.Data);
        }

        public string Extension
        {
            get { return Path.GetExtension(fullPath); }
        }

        public string Name
        {
            get { return Path.GetFileName(fullPath); }
        }

        public string NameWithoutExtension
        {
            get { return Path.GetFileNameWithoutExtension(fullPath); }
        }

        public Directory Directory
        {
            get { return new Directory(Path.GetDirectoryName(fullPath)); }
        }

        public string FullPath
        {
            get { return fullPath; }
        }

        public DateTime CreationDateTime
        {
            get { return System.IO.File.GetCreationTime(fullPath); }
        }

        /// <summary>
        /// The 8.3 form of the path on Windows; other systems have no short names and get the full path.
        /// </summary>
        public string ShortFullPath
        {
            get
            {
                if(Environment.OSVersion.Platform != PlatformID.Win32NT)
                    return fullPath;
                var shortPath = new StringBuilder(260);
                int length = GetShortPathName(fullPath, shortPath, shortPath.Capacity);
                // Zero is the failure result; SetLastError on the import keeps the Win32 error
                // code so it can be turned into the HRESULT of the exception.
                if(length == 0)
                    throw new IOException(string.Format("Не удалось получить короткое имя файла {0}", fullPath), Marshal.GetHRForLastWin32Error());
                return shortPath.ToString();
            }
        }

        /// <summary>
        /// The whole file, positioned at its start.
        /// </summary>
        public BinaryData Content
        {
            get { return new BinaryData(System.IO.File.ReadAllBytes(fullPath)); }
        }

        public bool Exists
        {
            get { return System.IO.File.Exists(fullPath); }
        }

        public bool ReadOnly
        {
            get { return (System.IO.File.GetAttributes(fullPath) & FileAttributes.ReadOnly) != 0; }
            set
            {
                FileAttributes attributes = System.IO.File.GetAttributes(fullPath);
                // Only the read-only bit is set or cleared; the other attributes are written back
                // unchanged.
                System.IO.File.SetAttributes(fullPath, value ? attributes | FileAttributes.ReadOnly : attributes & ~FileAttributes.ReadOnly);
            }
        }

        public bool Hidden
        {
            get { return (System.IO.File.GetAttributes(fullPath) & FileAttributes.Hidden) != 0; }
        }

        public int Length
        {
            // The checked cast throws OverflowException for a file longer than int.MaxValue bytes
            // instead of returning a wrapped negative length.
            get { return checked((int)LongLength); }
        }

        public long LongLength
        {
            get { return new FileInfo(fullPath).Length; }
        }

        public int CompareTo(object obj)
        {
            var other = obj as File;
            if(other == null)
                throw new ArgumentException("Сравнивать можно только с файлом", "obj");
            // Ordinal and case-insensitive: C:\Data\a.txt and c:\data\A.TXT compare as 0, and the
            // order follows character codes, not culture.
            return string.Compare(fullPath, other.fullPath, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            var other = obj as File;
            // Null or a non-File gives false here rather than the ArgumentException CompareTo
            // would throw.
            return other != null && CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
            // Hashing with the same case-insensitive comparer keeps equal files on equal hash
            // codes, as dictionaries and hash sets need.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(fullPath);
        }

        public override string ToString()
        {
            return fullPath;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetShortPathName(string longPath, StringBuilder shortPath, int bufferLength);

        private readonly string fullPath;
    }
}
