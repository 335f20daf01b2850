/*
 * Converts CommandsArguments to XML bytes and back with XmlSerializer, so that CommandsSender and
 * AcceptCommandForm share one format.
 */
using System.Xml.Serialization;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.AcceptCommandForm
{
    public class CommandsSerializer : ICommandsSerializer
    {
        public byte[] Serialize(int commandsFileId, CommandsArguments commandsArguments)
        {
            var serializer = new XmlSerializer(typeof(CommandsArguments));
            var file = new BinaryData();
            // BinaryData serves as the output the serializer writes into, and its Data then yields
            // the written bytes.
            serializer.Serialize(file, commandsArguments);
            return file.Data;
        }

        public CommandsArguments DeSerialize(byte[] content)
        {
            var serializer = new XmlSerializer(typeof(CommandsArguments));
            // The bytes are read through a memory stream, so they must be XML produced by
            // Serialize for the same type.
            return (CommandsArguments)serializer.Deserialize(content.AsMemoryStream());
        }
    }
}
