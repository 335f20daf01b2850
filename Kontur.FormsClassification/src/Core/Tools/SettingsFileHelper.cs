/*
 * Resolves a relative directory name by probing the base directory and then each of its ancestors,
 * returning the first existing match as a full path, or null when none is found; rooted names are
 * only checked for existence.
 */
using System;
using System.IO;

namespace Kontur.FormsClassification.Core.Tools
{
    internal static class SettingsFileHelper
    {
        /// <summary>
        /// Patch  directory/file name
        /// </summary>
        /// <param name="dirName">directory/file name</param>
        /// <param name="baseDirectoryPath">base directory path. On default - appdomain current directory</param>
        public static string TryPatchDirectoryName(string dirName, string baseDirectoryPath = default)
        {
            var fileNameFromTree = WalkDirectoryTree(dirName, Directory.Exists, baseDirectoryPath);

            if (fileNameFromTree == null)
            {
                return null;
            }

            // Normalises the combined path, for example collapsing .. segments that came in with
            // the name.
            return Path.GetFullPath(fileNameFromTree);
        }

        private static string WalkDirectoryTree(string filename, Func<string, bool> fileSystemObjectExists, string baseDirectoryPath = default)
        {
            // если абсолютный путь
            if (Path.IsPathRooted(filename))
            {
                if (!fileSystemObjectExists(filename))
                {
                    return null;
                }

                return filename;
            }

            if (baseDirectoryPath == null)
            {
                baseDirectoryPath = AppDomain.CurrentDomain.BaseDirectory;
            }

            var directory = new DirectoryInfo(baseDirectoryPath);
            // Searches upward until the root, so with base /app/bin and name conf the probes are
            // /app/bin/conf, /app/conf, then /conf; the nearest match wins.
            do
            {
                var fileNameCombined = Path.Combine(directory.FullName, filename);

                if (fileSystemObjectExists(fileNameCombined))
                {
                    return fileNameCombined;
                }

                directory = directory.Parent;
            } while (directory != null);

            return null;
        }
    }
}
