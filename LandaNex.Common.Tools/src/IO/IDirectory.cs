/*
 * Directory contract over a file system: navigating to files and subdirectories, listing them by
 * wildcard mask, and creating, copying, moving or deleting the directory itself. Because it
 * extends IEquatable<IDirectory>, two instances can be compared directly for equality.
 */
namespace LandaNex.Common.Tools.IO
{
    using System;

    using JetBrains.Annotations;

    public interface IDirectory : IEquatable<IDirectory>
    {
        [NotNull]
        string GetPath();

        [NotNull]
        string GetName();

        [NotNull]
        IFile GetFile(
            [NotNull] string name,
            bool mustExist = false);

        /// <summary>
        /// The default mask * matches every name; searchInSubDirectories widens the listing beyond
        /// the immediate children.
        /// </summary>
        [NotNull]
        IFile[] GetFiles(
            [NotNull] string mask = "*",
            bool searchInSubDirectories = false);

        [NotNull]
        IDirectory GetSubDirectory(
            [NotNull] string name,
            bool mustExist = false);

        [NotNull]
        IDirectory[] GetSubDirectories(
            [NotNull] string mask = "*",
            bool searchInSubDirectories = false);

        void Create();

        void CopyTo(
            [NotNull] IDirectory destination,
            bool replaceFiles = false);

        void MoveTo(
            [NotNull] IDirectory destination,
            bool replaceFiles = false);

        void Delete();

        bool Exists { get; }

        bool IsRoot { get; }

        [NotNull]
        IDirectory Parent { get; }
    }
}
