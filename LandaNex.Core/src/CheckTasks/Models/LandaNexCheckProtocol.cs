/*
 * Groups the warning and error log records of one check protocol.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models
{
    public class LandaNexCheckProtocol
    {
        [NotNull]
        public LandaNexCheckProtocolLogRecord[] Warnings { get; set; }
        [NotNull]
        public LandaNexCheckProtocolLogRecord[] Errors { get; set; }
    }
}
