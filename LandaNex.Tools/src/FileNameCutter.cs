/*
 * Shortens a file name so that the directory path, any subfolder prefix carried in the name, the
 * name, a "~" marker and the extension fit within 253 characters. It adds a "(n)" suffix until the
 * supplied check reports that the candidate does not exist yet. The two public overloads differ
 * only in that check: one asks the file system, the other records candidates in a list owned by
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;

using TelnoVik.GARLENOR.Core;

using Directory = TelnoVik.GARLENOR.Core.Directory;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public static class FileNameCutter
    {
        private const string tilda = "~";
        private const int maxPathLength = 253;

        internal static string GetCuttedFilenameInternal(string filename, Directory directory, System.Func<string, bool> fileExistsMethod)
        {
            var dirFullPath = directory.FullPath;
            var relativeDirFromFilename = GetRelativeDirectoryFromFilename(filename);
            var name = Path.GetFileNameWithoutExtension(filename);
            var ext = Path.GetExtension(filename);
            // Room left for the name plus any suffix; the tilde is reserved even when no cut is
            // needed. Example: a 200-character directory with ".txt" and no subfolder leaves
            // 253-200-4-1-0 = 48.
            var remainSizeForName = maxPathLength - dirFullPath.Length - ext.Length - tilda.Length - relativeDirFromFilename.Length;
            if (remainSizeForName <= 0)
                throw new ApplicationException("Слишком большая длина пути до директории (" + dirFullPath + ").");
            string result;
            var filenameNumber = 0;
            // Number 0 tries the plain name, then "(1)", "(2)" and so on. Each suffix takes space
            // from the name, so a long number can exhaust the room and throw.
            do
            {
                var nameSuffix = filenameNumber == 0 ? string.Empty : string.Format("({0})", filenameNumber);
                var nameSize = remainSizeForName - nameSuffix.Length;
                if (nameSize < 0)
                    throw new ApplicationException("Слишком большая длина пути до директории (" + dirFullPath + ").");
                if (name.Length <= nameSize)
                    result = name + nameSuffix + ext;
                else
                    result = name.Substring(0, nameSize) + tilda + nameSuffix + ext;
                filenameNumber++;
            } while (fileExistsMethod(Path.Combine(directory.FullPath, relativeDirFromFilename + result)));
            // The result is relative to the directory and keeps the subfolder prefix.
            return relativeDirFromFilename + result;
        }

        public static string GetCuttedFilename(string filename, Directory directory)
        {
            return GetCuttedFilenameInternal(filename, directory, System.IO.File.Exists);
        }

        public static string GetCuttedFilename(string filename, Directory directory, IList<string> alreadyCutedFileNames)
        {
            return GetCuttedFilenameInternal(filename, directory, name =>
                {
                    // The list receives the full combined paths built inside the loop, not bare
                    // names. Each free candidate is added, so later calls with the same list treat
                    // it as taken.
                    var contains = alreadyCutedFileNames.Contains(name);
                    if(!contains)
                        alreadyCutedFileNames.Add(name);
                    return contains;
                });
        }

        private static string GetRelativeDirectoryFromFilename(string filename)
        {
            // Only the platform separator is recognised. The prefix keeps its trailing separator,
            // so it can be concatenated directly with the name.
            var indexOf = filename.LastIndexOf(Path.DirectorySeparatorChar);
            if (indexOf != -1)
                return filename.Substring(0, indexOf + 1);
            return "";
        }
    }
}
