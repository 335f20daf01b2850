/*
 * The warnings and errors that a check found in one document.
 */
namespace Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs
{
    public class CheckProtocolDTO
    {
        public CheckProtocolLogRecordDTO[] Warnings { get; set; }

        public CheckProtocolLogRecordDTO[] Errors { get; set; }
    }
}
