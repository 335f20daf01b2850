/*
 * Resolves a relative file or directory name by searching a starting directory and then each of
 * its parents up to the root, returning the first existing full path. The Try methods return null
 * when nothing is found. The Patch methods wrap them and throw FileNotFoundException or
 * DirectoryNotFoundException instead. Both kinds share one walk that takes the existence check as
 * a delegate.
 */
using System.IO;
using JetBrains.Annotations;

namespace Kontur.FormsClassification.Core.Tools
{
    public static class SettingsFileHelper35
    {
        [NotNull]
        public static string PatchFilename([NotNull] string filename, [CanBeNull] string baseDirectoryPath = null)
        {
            var res = TryPatchFilename(filename, baseDirectoryPath);
            if (res == null) throw new FileNotFoundException("Couldn't find file with name '" + filename + "'", filename);
            return res;
        }

        [NotNull]
        public static string PatchDirectoryName([NotNull] string dirName, [CanBeNull] string baseDirectoryPath = null)
        {
            var res = TryPatchDirectoryName(dirName, baseDirectoryPath);
            if (res == null) throw new DirectoryNotFoundException("Couldn't find directory with name '" + dirName + "'");
            return res;
        }

        [CanBeNull]
        public static string TryPatchFilename([NotNull] string filename, [CanBeNull] string baseDirectoryPath = null)
        {
            var res = WalkDirectoryTree(filename, File.Exists, baseDirectoryPath);
            return res == null ? null : Path.GetFullPath(res);
        }

        [CanBeNull]
        public static string TryPatchDirectoryName([NotNull] string dirName, [CanBeNull] string baseDirectoryPath = null)
        {
            var res = WalkDirectoryTree(dirName, Directory.Exists, baseDirectoryPath);
            return res == null ? null : Path.GetFullPath(res);
        }

        [CanBeNull]
        private static string WalkDirectoryTree([NotNull] string filename, [NotNull] System.Func<string, bool> fileSystemObjectExists, [CanBeNull] string baseDirectoryPath = null)
        {
            // A rooted name is checked once as given, and no walk happens.
            if (Path.IsPathRooted(filename))
                return fileSystemObjectExists(filename) ? filename : null;

            // Without a base directory the search starts from the application domain's base
            // directory.
            if (baseDirectoryPath == null)
                baseDirectoryPath = System.AppDomain.CurrentDomain.BaseDirectory;
            var currentDir = new DirectoryInfo(baseDirectoryPath);

            // Example: the name "conf\a.xml" searched from "C:\app\bin" tries
            // "C:\app\bin\conf\a.xml", then "C:\app\conf\a.xml", then "C:\conf\a.xml"; the root's
            // Parent is null, which ends the loop.
            do
            {
                var pathname = Path.Combine(currentDir.FullName, filename);
                if (fileSystemObjectExists(pathname)) return pathname;
                currentDir = currentDir.Parent;
            } while (currentDir != null);
            return null;
        }
    }
}
