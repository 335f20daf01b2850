/*
 * Receives command batches from other processes through window messages. A message counts only
 * when both its code and its WParam match the values given to the constructor, which default to
 * the shared Constants. The LParam then holds the id of a temp file: the file's bytes are read and
 * the file deleted, the bytes are deserialized into CommandsArguments, and the result is passed to
 * ProcessCommands.
 */
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.LandaNex.Tools.AcceptCommandForm
{
    public class AcceptCommandForm : Form
    {
        public readonly int WParam_Accept_Command;
        public readonly int WM_Accept_Command;

        private readonly ICommandsSerializer commandsSerializer;
        private readonly ICommandsFileAccessor commandsFileAccessor;

        public AcceptCommandForm()
            : this(new CommandsSerializer(), new CommandsFileAccessor(), Constants.WM_Accept_Command, Constants.WParam_Accept_Command)
        {
        }

        public AcceptCommandForm(ICommandsSerializer commandsSerializer, ICommandsFileAccessor commandsFileAccessor, int messageCode, int messageWParamCode)
        {
            this.commandsSerializer = commandsSerializer;
            this.commandsFileAccessor = commandsFileAccessor;
            WM_Accept_Command = messageCode;
            WParam_Accept_Command = messageWParamCode;
        }

        protected override void WndProc(ref Message message)
        {
            base.WndProc(ref message);
            if(message.Msg == WM_Accept_Command)
            {
                if(message.WParam.ToInt32() == WParam_Accept_Command)
                {
                    // The id arrives in LParam and selects the temp file that CommandsSender wrote
                    // before posting the message.
                    var commandsFileId = message.LParam.ToInt32();
                    var content = commandsFileAccessor.GetContentAndRemoveFile(commandsFileId);
                    var commandsArguments = commandsSerializer.DeSerialize(content);
                    ProcessCommands(commandsArguments);
                }
            }
        }

        /// <summary>
        /// Does nothing here; derived forms override it to act on the received arguments.
        /// </summary>
        protected virtual void ProcessCommands(CommandsArguments commandsArguments)
        {
        }
    }
}
