/*
 * Holds the HTTP status, error code and messages of a failed check task, and formats them as one
 * line.
 */
using System.Net;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models
{
    public class LandaNexCheckTaskErrorInfo
    {
        public HttpStatusCode HttpStatusCode { get; set; }
        [NotNull]
        public string ErrorCode { get; set; }
        [NotNull]
        public string UserMessage { get; set; }
        [CanBeNull]
        public string SystemMessage { get; set; }

        public override string ToString()
        {
            // Example: NotFound, code "c", user "U", system "S" gives "NotFound (c): U. S"; with
            // no system message it gives "NotFound (c): U".
            var messages = (!string.IsNullOrEmpty(SystemMessage) ? UserMessage + ". " + SystemMessage : UserMessage ?? "");
            return string.Format("{0} ({1}): {2}", HttpStatusCode, ErrorCode, messages);
        }
    }
}
