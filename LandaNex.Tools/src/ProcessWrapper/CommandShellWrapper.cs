/*
 * Writes content to a file in a new temporary folder and opens it through the shell with the
 * program associated with its type. SaveTemporaryFile does the writing through a caller-supplied
 * delegate that receives the full path. OpenTemporaryFile then starts that path and turns shell
 * errors into its own exception types.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using log4net;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.FileSystem;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ProcessWrapper
{
    public static class CommandShellWrapper
    {
        public static void OpenTemporaryFile(string temporaryFileName, byte[] content)
        {
            // The byte overload only supplies a delegate that writes the array with
            // File.WriteAllBytes.
            OpenTemporaryFile(temporaryFileName, filePath => System.IO.File.WriteAllBytes(filePath, content));
        }

        public static void OpenTemporaryFile([NotNull] string filename, System.Action<string> saveFile)
        {
            var temporaryFile = SaveTemporaryFile(filename, saveFile);
            log.Info("Открытие временного файла: " + filename);
            try
            {
                Process.Start(temporaryFile.FullPath);
            }
            catch(Win32Exception win32Exception)
            {
                // Native error 1155 is mapped to NoFileTypeAssociationException. Every other
                // Win32Exception becomes an ApplicationException carrying its message, and other
                // exception types pass through unchanged.
                if(win32Exception.NativeErrorCode == 1155)
                    throw new NoFileTypeAssociationException(win32Exception);
                throw new ApplicationException(win32Exception.Message, win32Exception);
            }
        }

        public static File SaveTemporaryFile(string filename, System.Action<string> saveFile)
        {
            log.Info("Сохранение временного файла: " + filename);
            var temporaryDirectory = new LandaNexTemporaryDirectoryFactory().Create();
            // The directory must exist before the file name is shortened against it and before
            // saveFile writes into it.
            temporaryDirectory.Create();
            var cuttedFilename = FileNameCutter.GetCuttedFilename(filename, temporaryDirectory);
            var temporaryFile = temporaryDirectory.GetFile(cuttedFilename);
            saveFile(temporaryFile.FullPath);
            return temporaryFile;
        }

        private static readonly ILog log = LogManager.GetLogger("Command");
    }
}
