/*
 * Locates and runs external programs. RunConsoleApplication starts a process through
 * RunConsoleApplicationWithExecutionResult, which captures both output streams and the exit code.
 * It then turns non-empty error output or a non-zero exit code into
 * ConsoleApplicationErrorsException, unless the run parameters say to ignore them.
 * LaunchTemporaryTypedFile writes content to a new temporary directory and opens it with the
 * program associated with its type.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Core
{
    public class CommandShell
    {
        [CanBeNull]
        public static File FindFileInPaths([NotNull] string filename)
        {
            // Directories are tried in PATH order, and the first existing match wins. Null means
            // no directory held the file.
            string[] paths = Environment.GetEnvironmentVariable("PATH").Split(';');
            foreach(string path in paths)
            {
                File file = new Directory(path).GetFile(filename);
                if(file.Exists)
                    return file;
            }
            return null;
        }

        /// <summary>
        /// Immutable holder for the decoded standard output, the decoded error output and the exit
        /// code of one finished process.
        /// </summary>
        public class ExecutionResult
        {
            public ExecutionResult(string standardOutput, string errorOutput, int exitCode)
            {
                this.standardOutput = standardOutput;
                this.errorOutput = errorOutput;
                this.exitCode = exitCode;
            }

            public string StandardOutput
            {
                get { return standardOutput; }
            }

            public string ErrorOutput
            {
                get { return errorOutput; }
            }

            public int ExitCode
            {
                get { return exitCode; }
            }

            private readonly string standardOutput;
            private readonly string errorOutput;
            private readonly int exitCode;
        }

        public static string RunConsoleApplication([NotNull] File executableFile, [CanBeNull] params string[] arguments)
        {
            return RunConsoleApplication(new ApplicationRunParameters(executableFile, arguments));
        }

        public static string RunConsoleApplication([NotNull] ApplicationRunParameters runParameters)
        {
            ExecutionResult executionResult = RunConsoleApplicationWithExecutionResult(runParameters.ExecutableFile, runParameters.Arguments);
            // Error output is checked before the exit code. A run that wrote to stderr therefore
            // throws even with exit code 0, and that text goes into both the message and
            // ErrorOutput.
            if(!runParameters.IgnoreErrorOutput && !string.IsNullOrEmpty(executionResult.ErrorOutput))
            {
                string message = string.Format("Процесс был завершён с ошибками.\n\n{0}", executionResult.ErrorOutput);
                throw new ConsoleApplicationErrorsException(message, executionResult.ErrorOutput, executionResult.ExitCode);
            }
            if(!runParameters.IgnoreExitCode)
            {
                // This check is only reached when error output is empty or ignored. The exception
                // here carries an empty ErrorOutput along with the exit code.
                if(executionResult.ExitCode != 0)
                    throw new ConsoleApplicationErrorsException("Консольное приложение было завершено с ошибками", string.Empty, executionResult.ExitCode);
            }
            return executionResult.StandardOutput;
        }

        [NotNull]
        public static ExecutionResult RunConsoleApplicationWithExecutionResult([NotNull] File executableFile, [NotNull] params string[] arguments)
        {
            var processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = executableFile.FullPath;
            processStartInfo.Arguments = CommandLineStrings.EscapeStrings(arguments);
            // Redirecting the streams requires UseShellExecute to be false. No console window is
            // created for the child process.
            processStartInfo.UseShellExecute = false;
            processStartInfo.RedirectStandardError = true;
            processStartInfo.RedirectStandardOutput = true;
            processStartInfo.CreateNoWindow = true;

            var process = new Process();
            process.StartInfo = processStartInfo;
            process.Start();

            BufferedStreamReader errorReader = new BufferedStreamReader(process.StandardError);
            BufferedStreamReader outputReader = new BufferedStreamReader(process.StandardOutput);
            // Each pass reads a chunk from both readers, then waits for whichever signals next, so
            // neither redirected pipe is left unread while the other is awaited. The loop ends
            // once both readers report that their stream has finished.
            while(true)
            {
                errorReader.ReadChunk();
                outputReader.ReadChunk();
                if(errorReader.StreamReadCompleted && outputReader.StreamReadCompleted)
                    break;
                WaitHandle.WaitAny(new[] {errorReader.ChunkReadCompletedWaitHandle, outputReader.ChunkReadCompletedWaitHandle});
            }
            // Waiting after the streams are drained makes ExitCode available for the result.
            process.WaitForExit();

            // These encodings are never set above, so both outputs are decoded with the console's
            // output code page.
            int errorEncoding = processStartInfo.StandardErrorEncoding == null ? Console.OutputEncoding.CodePage : processStartInfo.StandardErrorEncoding.CodePage;
            int outputEncoding = processStartInfo.StandardOutputEncoding == null ? Console.OutputEncoding.CodePage : processStartInfo.StandardOutputEncoding.CodePage;
            string errorOutput = errorReader.GetAllStreamData().DecodeString(errorEncoding);
            string standardOutput = outputReader.GetAllStreamData().DecodeString(outputEncoding);
            return new ExecutionResult(standardOutput, errorOutput, process.ExitCode);
        }

        public static void LaunchTemporaryTypedFile([NotNull] BinaryData content, [NotNull] string filename, [NotNull] TemporaryDirectoryFactory temporaryDirectoryFactory)
        {
            // The null checks run before the temporary directory is created, so bad arguments
            // leave nothing on disk.
            if(content == null)
                throw new ArgumentNullException("content");
            if(filename == null)
                throw new ArgumentNullException("filename");
            if(temporaryDirectoryFactory == null)
                throw new ArgumentNullException("temporaryDirectoryFactory");
            Directory temporaryDirectory = temporaryDirectoryFactory.Create();
            File temporaryFile = temporaryDirectory.GetFile(filename);
            temporaryFile.Write(content);
            try
            {
                // Starting a document path rather than an executable relies on the association
                // chosen by the filename's extension.
                Process.Start(temporaryFile.FullPath);
            }
            catch(Win32Exception exception)
            {
                const int ERROR_NO_ASSOCIATION = 1155;

                // No association becomes NoFileTypeAssociationException. Any other Win32 failure
                // is wrapped in ApplicationException with the same message.
                if(exception.NativeErrorCode == ERROR_NO_ASSOCIATION)
                    throw new NoFileTypeAssociationException(exception);
                throw new ApplicationException(exception.Message, exception);
            }
        }
    }
}
