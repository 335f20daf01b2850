/*
 * File contract alongside IDirectory, covering path and name queries, stream creation, copy, move,
 * delete, size and existence. The CopyTo and MoveTo overloads differ by target: given an IFile
 * they return nothing, given an IDirectory they return the resulting IFile.
 */
namespace LandaNex.Common.Tools.IO
{
    using System;
    using System.IO;

    using JetBrains.Annotations;

    public interface IFile : IEquatable<IFile>
    {
        [NotNull]
        string GetPath();

        [NotNull]
        string GetName(bool withoutExtension = false);

        [NotNull]
        string GetExtension(bool withDot = false);

        /// <summary>
        /// With the defaults, FileMode.Open requires the file to exist, and FileShare.Read lets
        /// other handles only read it while this stream is open.
        /// </summary>
        [NotNull]
        Stream CreateStream(
            FileMode mode = FileMode.Open,
            FileAccess access = FileAccess.ReadWrite,
            FileShare share = FileShare.Read,
            int bufferSize = 4096,
            FileOptions options = FileOptions.None);

        void CopyTo(
            [NotNull] IFile destination,
            bool replace = false);

        void MoveTo(
            [NotNull] IFile destination,
            bool replace = false);

        [NotNull]
        IFile CopyTo(
            [NotNull] IDirectory destination,
            bool replace = false);

        [NotNull]
        IFile MoveTo(
            [NotNull] IDirectory destination,
            bool replace = false);

        void Delete();

        bool Exists { get; }

        long Size { get; }

        [NotNull]
        IDirectory Directory { get; }
    }
}
