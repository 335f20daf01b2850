/*
 * One warning or error of a check: its text and its source.
 */
namespace Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs
{
    public class CheckProtocolLogRecordDTO
    {
        public string Message { get; set; }

        public string Source { get; set; }
    }
}
