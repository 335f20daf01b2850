/*
 * Prints a file on a named printer by launching Acrobat Reader with its /t command line and
 * waiting for it to finish. Before each print it makes sure a background Acrobat Reader process
 * started by this object is running. That process is kept in runningAcro until Dispose, which
 * gives it five seconds to exit and then kills it. A Print after Dispose starts a new background
 * process that only a further Dispose ends.
 */
using System;
using System.Diagnostics;

using log4net;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.PDF
{
    public class AcrobatReaderDocumentPrinter : IDisposable
    {
        public AcrobatReaderDocumentPrinter(IAcrobatReader acrobatReader)
        {
            this.acrobatReader = acrobatReader;
        }

        public void Dispose()
        {
            // Nothing to do when no background process was started or it was already cleared.
            if (runningAcro == null)
                return;
            if (!runningAcro.WaitForExit(5000))
                runningAcro.Kill();
            runningAcro.Dispose();
            runningAcro = null;
        }

        public void Print(IFile file, string printerName)
        {
            var acrobatReaderExePath = acrobatReader.TryFindExePath();
            // tenMinutes is the wait limit for the print process. A null or blank path from
            // TryFindExePath fails the first check below.
            Print(acrobatReaderExePath, file, printerName, tenMinutes);
        }

        private void Print(string acrobatReaderExePath, [CanBeNull] IFile file, [CanBeNull] string printerName, int milliseconds)
        {
            // These argument checks run outside the try, so their exceptions are thrown without
            // being logged.
            if(string.IsNullOrWhiteSpace(acrobatReaderExePath))
                throw new ArgumentException("Не смогли найти путь до исполняемого файла Acrobat Reader", "acrobatReaderExePath");
            if(file == null || !file.Exists)
                throw new ArgumentException("Печатаемый файл не указан, либо не существует", "file");
            if(string.IsNullOrWhiteSpace(printerName))
                throw new ArgumentException("Необходимо указать принтер для печати", "printerName");
            try
            {
                DoSomeVeryDirtyHacksToMakeItWork(acrobatReaderExePath);

                var startInfo = new ProcessStartInfo();
                startInfo.FileName = acrobatReaderExePath;
                // Example: file C:\a.pdf and printer P give the arguments /n /s /o /h /t
                // "C:\a.pdf" "P".
                startInfo.Arguments = acrobatReaderArgs + " /t \"" + file.FullPath + "\" \"" + printerName + "\"";
                startInfo.ErrorDialog = false;
                startInfo.UseShellExecute = false;
                using(var process = Process.Start(startInfo))
                {
                    if (process == null)
                        return;
                    // A print process still running after the limit is killed, and the method then
                    // returns normally.
                    if(!process.WaitForExit(milliseconds))
                        process.Kill();
                }
            }
            catch(Exception e)
            {
                // Failures while starting or waiting are logged and rethrown unchanged.
                log.Error(e);
                throw;
            }
        }

        private void DoSomeVeryDirtyHacksToMakeItWork([NotNull] string acrobatReaderExePath)
        {
            // Мы запускаем фоновый процесс Acrobat Reader, если его нет, или используем существующий (только если он запущен нами же),
            // для того чтобы сам Acrobat Reader запускался не в сжатом виде.
            if(runningAcro != null)
            {
                // A live background process is reused. One that has exited is disposed and
                // cleared, and this print goes ahead without one; the next Print then starts a new
                // one.
                if(!runningAcro.HasExited)
                    return;
                runningAcro.Dispose();
                runningAcro = null;
                return;
            }
            runningAcro = Process.Start(acrobatReaderExePath, acrobatReaderArgs);
            // WaitForInputIdle blocks until the new process's message loop is idle, before the
            // print command is launched.
            runningAcro?.WaitForInputIdle();
        }

        private readonly IAcrobatReader acrobatReader;
        private static readonly ILog log = LogManager.GetLogger(string.Empty);
        private Process runningAcro;

        private const int tenMinutes = 10 * 60 * 1000;
        private const string acrobatReaderArgs = "/n /s /o /h";
    }
}
