/*
 * Deletes a directory tree depth-first, as far as it can: files first, then each subdirectory
 * recursively, then the directory itself. Every failure is logged as a warning and the walk goes
 * on, so a partial failure leaves a partly deleted tree and raises no exception.
 */
using System;
using System.IO;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.FileSystem
{
    public class DirectoryCleaner
    {
        public static void TryCleanDirectory(string directoryName, ILog log)
        {
            // A missing directory is a no-op. If the listing cannot be read, the method logs and
            // returns without deleting anything at that level.
            if(!Directory.Exists(directoryName))
                return;
            string[] files, directories;
            try
            {
                files = Directory.GetFiles(directoryName);
                directories = Directory.GetDirectories(directoryName);
            }
            catch(Exception exc)
            {
                log.Warn(string.Format("Ошибка при попытке прочитать директорию {0}.  {1}", directoryName, exc));
                return;
            }

            foreach(var file in files)
                TryDeleteFile(file, log);
            foreach(var directory in directories)
                TryCleanDirectory(directory, log);
            TryDeleteDir(directoryName, log);
        }

        private static void TryDeleteFile(string fileName, ILog log)
        {
            try
            {
                // Resetting the attributes to Normal clears a read-only flag, which would
                // otherwise make File.Delete fail.
                File.SetAttributes(fileName, FileAttributes.Normal);
                File.Delete(fileName);
            }
            catch(Exception exc)
            {
                log.Warn(string.Format("Ошибка при попытке удалить файл {0}.  {1}", fileName, exc));
            }
        }

        private static void TryDeleteDir(string fileName, ILog log)
        {
            try
            {
                // Non-recursive delete: if any file or subdirectory survived the steps above, this
                // fails, is only logged, and the directory stays.
                Directory.Delete(fileName, false);
            }
            catch(Exception exc)
            {
                log.Warn(string.Format("Ошибка при попытке удалить директорию {0}.  {1}", fileName, exc));
            }
        }
    }
}
