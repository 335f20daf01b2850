/*
 * String codes for the Ion flow: four document kinds plus unknown, and five DC statuses.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class FnsIonConstants
    {
        [ComVisible(false)]
        public static class Documents
        {
            public const string Request = "request";
            public const string RequestAcknowledgement = "requestAcknowledgement";
            public const string Response = "response";
            /// <summary>
            /// "protocol" also appears in FnsConstants.Documents.
            /// </summary>
            public const string Protocol = "protocol";
            public const string Unknown = "unknown";
        }

        [ComVisible(false)]
        public static class DCStatuses
        {
            public const string Unprocessed = "unprocessed";
            /// <summary>
            /// The status string is "send", not "sent" as in FnsConstants, so matching on "sent"
            /// will not find it.
            /// </summary>
            public const string Send = "send";
            public const string Delivered = "delivered";
            public const string Response = "response";
            public const string Rejected = "rejected";
        }
    }
}
