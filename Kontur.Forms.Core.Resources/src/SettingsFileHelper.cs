/*
 * Resolves a directory name to a full path by probing a starting directory and then each of its
 * ancestors in turn. TryPatchDirectoryName returns null on a miss and normalizes a hit with
 * Path.GetFullPath. PatchDirectoryName wraps it and turns a miss into DirectoryNotFoundException.
 * Both rely on the private walk, which receives the existence test as a delegate.
 */
namespace Kontur.Forms.Core.Resources
{
    using System;
    using System.IO;
    using System.Reflection;

    #pragma warning disable SA1402 // File may only contain a single class
    public static class SettingsFileHelper
    {
        public static string PatchDirectoryName(string dirName, string baseDirectoryPath = null)
        {
            var result = TryPatchDirectoryName(dirName, baseDirectoryPath);
            if (result == null)
                throw new DirectoryNotFoundException($"Couldn't find directory with name '{dirName}'");
            return result;
        }

        public static string TryPatchDirectoryName(string dirName, string baseDirectoryPath = null)
        {
            var patchedDir = WalkDirectoryTree(dirName, Directory.Exists, baseDirectoryPath);
            return patchedDir == null ? null : Path.GetFullPath(patchedDir);
        }

        private static string WalkDirectoryTree(string filename, Func<string, bool> fileSystemObjectExists, string baseDirectoryPath = null)
        {
            // A rooted name skips the walk and ignores baseDirectoryPath entirely; it is returned
            // only if it exists.
            if (Path.IsPathRooted(filename))
            {
                if (!fileSystemObjectExists(filename))
                    return null;
                return filename;
            }

            if (baseDirectoryPath == null)
            {
                var location = Assembly.GetExecutingAssembly().Location;
                // Falls back to the app domain base directory when the assembly location yields no
                // directory name.
                baseDirectoryPath = Path.GetDirectoryName(location) ?? AppDomain.CurrentDomain.BaseDirectory;
            }

            var myCurrentDir = new DirectoryInfo(baseDirectoryPath);
            // Example: base /a/b and name extern.forms probe /a/b/extern.forms, then
            // /a/extern.forms, then /extern.forms. The first one that exists wins. Moving past the
            // root leaves Parent null, which ends the loop with a null result.
            do
            {
                var potentialOptionsPath = Path.Combine(myCurrentDir.FullName, filename);
                if (fileSystemObjectExists(potentialOptionsPath))
                    return potentialOptionsPath;

                myCurrentDir = myCurrentDir.Parent;
            }
            while (myCurrentDir != null);

            return null;
        }
    }
    #pragma warning restore SA1402 // File may only contain a single class
}
