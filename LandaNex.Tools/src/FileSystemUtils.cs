/*
 * Copies directory trees recursively and turns file names into usable ones by replacing invalid
 * characters.
 */
using System;
using System.IO;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class FileSystemUtils : IFileSystemUtils
    {
        public void CopyDirectory(DirectoryInfo source, DirectoryInfo target, Func<FileInfo, FileInfo, bool> canCopyFile = null)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (target == null)
                throw new ArgumentNullException("target");


            // The target is created before any copy, even when the filter later rejects every
            // file.
            if (!Directory.Exists(target.FullName))
                Directory.CreateDirectory(target.FullName);

            foreach (FileInfo sourceFile in source.GetFiles())
            {
                var targetPath = Path.Combine(target.FullName, sourceFile.Name);
                // The filter sees the source file and its destination before copying. A null
                // filter copies everything, and existing files are overwritten.
                if (canCopyFile == null || canCopyFile(sourceFile, new FileInfo(targetPath)))
                    sourceFile.CopyTo(targetPath, true);
            }

            // Every subdirectory is recreated under the target with the same filter, whether or
            // not any files in it are copied.
            foreach (var sourceSubdirectory in source.GetDirectories())
            {
                var targetSubdirectory = new DirectoryInfo(Path.Combine(target.FullName, sourceSubdirectory.Name));
                CopyDirectory(sourceSubdirectory, targetSubdirectory, canCopyFile);
            }
        }

        public string ReplaceInvalidFileNameCharsWithUnderscore(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return filename;
            // Each invalid character is replaced in turn. On Windows, "a:b?.txt" becomes
            // "a_b_.txt".
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }
    }
}
