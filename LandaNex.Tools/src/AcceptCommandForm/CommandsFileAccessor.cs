/*
 * Stores command bytes in a temp file named from a numeric id. The sender writes the file, and the
 * receiver reads it and then deletes it, so each file is consumed once.
 */
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.AcceptCommandForm
{
    public class CommandsFileAccessor : ICommandsFileAccessor
    {
        public byte[] GetContentAndRemoveFile(int commandsFileId)
        {
            var file = GetFile(commandsFileId);
            var content = file.Content.Data;
            // Content is read before Delete, so the returned bytes outlive the file.
            file.Delete();
            return content;
        }

        public void WriteContent(int commandsFileId, byte[] content)
        {
            var file = GetFile(commandsFileId);
            content.WriteToFile(file);
        }

        private static Core.File GetFile(int commandsFileId)
        {
            // For id 42 this gives SendCommands-42.txt inside Path.GetTempPath().
            var fileName = string.Format("{0}-{1}.txt", "SendCommands", commandsFileId);
            return new Core.File(Path.Combine(Path.GetTempPath(), fileName));
        }
    }
}
