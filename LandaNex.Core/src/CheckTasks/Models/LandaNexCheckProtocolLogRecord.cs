/*
 * Holds one protocol message, with an optional source string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models
{
    public class LandaNexCheckProtocolLogRecord
    {
        [NotNull]
        public string Message { get; set; }
        [CanBeNull]
        public string Source { get; set; }
    }
}
