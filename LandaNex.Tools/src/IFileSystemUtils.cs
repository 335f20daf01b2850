/*
 * Copies one directory into another, with an optional per-file predicate over the source and
 * target files, and replaces invalid file-name characters with underscores.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IFileSystemUtils
    {
        void CopyDirectory([NotNull] DirectoryInfo source, [NotNull] DirectoryInfo target, [CanBeNull] Func<FileInfo, FileInfo, bool> canCopyFile = null);

        [CanBeNull]
        string ReplaceInvalidFileNameCharsWithUnderscore([CanBeNull] string filename);
    }
}
