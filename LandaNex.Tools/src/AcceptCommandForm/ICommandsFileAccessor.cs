/*
 * Abstracts the id-keyed temp-file storage, so AcceptCommandForm can be given a substitute.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.AcceptCommandForm
{
    public interface ICommandsFileAccessor
    {
        byte[] GetContentAndRemoveFile(int commandsFileId);

        void WriteContent(int commandsFileId, byte[] content);
    }
}
