/*
 * Owns a file path in the temp directory and deletes the file on Dispose. The implicit string
 * conversion lets it be passed straight to file APIs.
 */
using System;
using System.IO;

namespace Kontur.Forms.Flash.Utils.Generators
{
    /// <summary>
    /// Временный файл с возможностью удаления. 
    /// </summary>
    public class TempFile : IDisposable
    {
        public TempFile()
        {
            // GetTempFileName creates an empty file with a unique name.
            Path = System.IO.Path.GetTempFileName();
        }

        public TempFile(string filename)
        {
            // Only the path is built: a stale file of that name is removed, and nothing new is
            // created.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), filename);
            if (File.Exists(Path))
                File.Delete(Path);
        }

        /// <summary>
        /// Полный путь к файлу 
        /// </summary>
        public string Path { get; }

        public void Dispose()
        {
            // File.Delete does not throw when the file is already gone.
            File.Delete(Path);
        }

        public override string ToString()
        {
            return Path;
        }

        public static implicit operator string(TempFile tempFile)
        {
            return tempFile.Path;
        }
    }
}
