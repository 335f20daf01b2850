/*
 * Runs an executable with arguments, hidden and with the runas verb. On Win32NT it collects the
 * process's standard output and error lines into lists kept by the instance. With wait set, the
 * caller blocks until exit, and a non-zero exit code raises ProcessException carrying the
 * collected error text, or the output text when there is none. RunSafely turns that exception into
 * the exit code. The lists are not cleared between runs, so they accumulate across every Run on
 * the same instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.OS;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ProcessWrapper
{
    public class ProcessWrapper
    {
        private static readonly ILog logger = LogManager.GetLogger("Command");

        private readonly string fileName;

        public ProcessWrapper(string fileName)
            : this(new File(fileName))
        {}

        private readonly List<string> output = new List<string>();
        private readonly List<string> error = new List<string>();

        public ProcessWrapper([NotNull] File file)
        {
            // The file must exist at construction, and only its full path is stored.
            if (!file.Exists)
                throw new System.IO.FileNotFoundException("Не найден файл для запуска процесса " + file.FullPath, file.FullPath);
            fileName = file.FullPath;
        }

        public int RunSafely(string arguments, bool wait)
        {
            try
            {
                // Returns 0 both on success and when wait is false, since the exit code is checked
                // only after waiting. Exceptions other than ProcessException propagate.
                Run(arguments, wait);
                return 0;
            }
            catch(ProcessException e)
            {
                return e.ExitCode;
            }
        }

        public static void ExecuteCmdString(string cmd)
        {
            var p = new Process
                {
                    StartInfo = { FileName = cmd, UseShellExecute = true }
                };
            p.Start();
        }

        public void Run(string arguments, bool wait)
        {
            // Uses the current directory, as the Directory type reports it, as the working
            // directory.
            Run(Directory.CurrentDirectory, arguments, wait);
        }

        public void Run(Directory directory, string arguments, bool wait)
        {
            Run(directory, null, arguments, wait);
        }

        public void Run([NotNull] Directory directory, [CanBeNull] Encoding outputEncoding, [CanBeNull] string arguments, bool wait)
        {
            var execute = new Process();
            ProcessStartInfo startInfo = execute.StartInfo;
            startInfo.FileName = fileName;
            startInfo.WorkingDirectory = directory.FullPath;
            startInfo.Arguments = arguments;
            startInfo.CreateNoWindow = true;
            startInfo.Verb = "runas";
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            // Redirection is set up only on Win32NT. Elsewhere UseShellExecute keeps its default,
            // and the output and error lists stay empty.
            var redirectOutput = new OSInformation().Platform == PlatformID.Win32NT;
            if(redirectOutput)
            {
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                if(outputEncoding != null)
                {
                    startInfo.StandardErrorEncoding = outputEncoding;
                    startInfo.StandardOutputEncoding = outputEncoding;
                }
                execute.OutputDataReceived += process_OutputDataReceived;
                execute.ErrorDataReceived += process_ErrorDataReceived;
            }

            logger.Info("Запуск процесса " + startInfo.FileName + " " + startInfo.Arguments);
            execute.Start();
            logger.Info("Процесс запущен");
            if(redirectOutput)
            {
                // Asynchronous reading must start after Start. It then feeds the two handlers line
                // by line.
                execute.BeginOutputReadLine();
                execute.BeginErrorReadLine();
            }
            if(wait)
            {
                // Waits with no time limit.
                execute.WaitForExit();
                CheckExitCode(execute);
            }
            logger.Info("Процесс выполнен успешно");
        }

        public List<string> Output
        {
            get { return output; }
        }

        protected virtual void CheckExitCode([NotNull] Process process)
        {
            if(process.ExitCode != 0)
            {
                // Example: exit code 2 with stored error lines "a\n" and "b\n" gives "a\n\nb\n",
                // because each stored line already ends in "\n" before Join adds another.
                var errorMessage = string.Join("\n", error.Count > 0 ? error.ToArray() : output.ToArray());
                throw new ProcessException(process, errorMessage);
            }
        }

        protected IList<string> GetErrors()
        {
            return error.AsReadOnly();
        }

        private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            LogProcessOutput(e.Data, output);
        }

        private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            LogProcessOutput(e.Data, error);
        }

        private static void LogProcessOutput(string data, [NotNull] ICollection<string> buffer)
        {
            // A null Data marks the end of a redirected stream and is skipped.
            if(data != null)
            {
                var value = data + "\n";
                logger.Debug(value);
                buffer.Add(value);
            }
        }

        public class ProcessException : Exception
        {
            /// <summary>
            /// The message embeds the file name, arguments, exit code and collected text. ExitCode
            /// keeps the code for RunSafely.
            /// </summary>
            public ProcessException([NotNull] Process process, [NotNull] string errorMessage)
                : base(string.Format("Ошибка при выполнении процесса \"{0} {1}\". ExitCode = {2}. \n{3}", process.StartInfo.FileName, process.StartInfo.Arguments, process.ExitCode, errorMessage))
            {
                exitCode = process.ExitCode;
            }

            public int ExitCode
            {
                get { return exitCode; }
            }

            private readonly int exitCode;
        }
    }
}
