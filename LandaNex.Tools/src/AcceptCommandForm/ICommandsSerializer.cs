/*
 * Abstracts turning CommandsArguments into bytes and back, letting AcceptCommandForm receive a
 * substitute serializer.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.AcceptCommandForm
{
    public interface ICommandsSerializer
    {
        byte[] Serialize(int commandsFileId, CommandsArguments commandsArguments);

        CommandsArguments DeSerialize(byte[] content);
    }
}
