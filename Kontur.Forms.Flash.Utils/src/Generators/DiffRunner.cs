/*
 * Launches an external diff tool on two files or two strings and waits for it to close. The tool
 * path is found once, when the class is initialised, by searching the working directory and then
 * PATH, and Create fails if nothing is found. RunForText writes the strings to temporary files
 * that are deleted after the tool exits.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Kontur.Forms.Flash.Utils.Generators
{
    public class DiffRunner
    {
        /// <summary>
        /// The first of kdiff3, kdiff, diff3 and diff that exists wins, otherwise the result is
        /// null. Because this is a static initializer, an unset PATH can surface as
        /// TypeInitializationException on first use of the class.
        /// </summary>
        public static readonly string StandardDiffPath =
            GetFullPath("kdiff3") ??
            GetFullPath("kdiff") ??
            GetFullPath("diff3") ??
            GetFullPath("diff");

        private readonly string path;
        private readonly string encoding;

        private DiffRunner(string path, string encoding)
        {
            this.path = path;
            this.encoding = encoding;
        }

        public static DiffRunner Create()
        {
            if (String.IsNullOrEmpty(StandardDiffPath))
                ThrowHelper.ThrowNoDiff();
            return Create(StandardDiffPath);
        }

        /// <summary>
        /// encoding goes verbatim into the tool's arguments.
        /// </summary>
        public static DiffRunner Create(string diffPath, string encoding = "System")
        {
            var path = GetFullPath(diffPath);
            if (path == null)
                ThrowHelper.ThrowDiffCantBeFound(diffPath);
            return new DiffRunner(path, encoding);
        }

        public void RunForText(string a, string b,
                               string aFileNamePrefix = "",
                               string bFileNamePrefix = "")
        {
            // Both files live until RunForFiles returns, which happens only after the tool exits.
            using (var aFile = new TempFile())
            {
                using (var bFile = new TempFile())
                {
                    File.WriteAllText(aFile, a);
                    File.WriteAllText(bFile, b);
                    RunForFiles(aFile, bFile);
                }
            }
        }

        public void RunForFiles(string aFilePath, string bFilePath)
        {
            using (var process = new Process())
            {
                process.StartInfo.FileName = path;
                // Paths are wrapped in quotes so spaces survive; no other escaping is done.
                process.StartInfo.Arguments = "\"" + aFilePath + "\" \"" + bFilePath + "\" --cs EncodingForA=" + encoding +
                                              " --cs EncodingForB=" + encoding;
                process.Start();
                // Blocks the caller until the tool is closed.
                process.WaitForExit();
            }
        }

        /// <summary>
        /// A name that exists relative to the working directory wins. Then each PATH entry is tried
        /// as is and with ".exe" added, returning the first hit, or null.
        /// </summary>
        private static string GetFullPath(string filename)
        {
            if (File.Exists(filename))
                return Path.GetFullPath(filename);

            var values =
                Environment.GetEnvironmentVariable("PATH") ??
                throw new Exception("PATH evironment variable is empty");
            foreach (var path in values.Split(Path.PathSeparator))
            {
                var fullPath = Path.Combine(path, filename);
                if (File.Exists(fullPath))
                    return fullPath;
                if (File.Exists(fullPath + ".exe"))
                    return fullPath + ".exe";
            }

            return null;
        }
    }
}
