/*
 * Sends an app name and arguments to every other running process whose name starts with
 * ReportsSender. For each such process that has a main window, the arguments are serialized,
 * written to a temp file under a random id, and that id is posted to the window with the agreed
 * message and WParam codes. AcceptCommandForm on the receiving side uses the id to read and remove
 * the file.
 */
using System;
using System.Diagnostics;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.WinAPI;

namespace TelnoVik.GARLENOR.LandaNex.Tools.AcceptCommandForm
{
    public class CommandsSender
    {
        /// <summary>
        /// A single static instance, so successive ids come from one sequence instead of from fresh
        /// generators.
        /// </summary>
        private static readonly Random CommandsFileIdRandom = new Random();

        public void SendCommandsToMainFormInOtherRSProcesses(string appName, string[] args)
        {
            var otherProcesses = GetOtherRSProcesses();
            var commandsArguments = new CommandsArguments(appName, args);
            foreach(var process in otherProcesses)
            {
                var windowId = process.MainWindowHandle;
                // A process without a main window reports a zero handle and is skipped, because
                // there is no window to post to.
                if(windowId != IntPtr.Zero)
                    SendCommands(windowId, commandsArguments);
            }
        }

        private static Process[] GetOtherRSProcesses()
        {
            var processCurrent = Process.GetCurrentProcess();
            return Process.GetProcesses()
                          .Where(process => process.ProcessName.StartsWith(Constants.ReportsSenderApp))
                          .Where(process => process.Id != processCurrent.Id)
                          .ToArray();
        }

        private static void SendCommands(IntPtr wHandle, CommandsArguments commandsArguments)
        {
            var commandsFileId = CommandsFileIdRandom.Next();
            var content = new CommandsSerializer().Serialize(commandsFileId, commandsArguments);
            new CommandsFileAccessor().WriteContent(commandsFileId, content);
            // The file is written before the message is posted, so it already exists when the
            // receiver handles the message.
            Funcs.PostMessage(wHandle.ToInt32(), Constants.WM_Accept_Command, Constants.WParam_Accept_Command, commandsFileId);
        }
    }
}
