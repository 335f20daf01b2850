/*
 * String codes for the Pfr flow: document kinds, covering bunches, attachments, acknowledgements,
 * protocols and notices, and four DC statuses. Bunch and Attachment correspond by name to the
 * bunch and attachment collections that IPfrDCService takes.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class PfrConstants
    {
        [ComVisible(false)]
        public static class Documents
        {
            public const string Bunch = "bunch";
            public const string Attachment = "attachment";
            public const string CheckDocument = "checkDocument";
            /// <summary>
            /// Has the same text as SfrConstants.Documents.ReportAcknowledgementDocument;
            /// ReportAcknowledgementV2 beside it is a separate string.
            /// </summary>
            public const string ReportAcknowledgement = "reportAcknowledgement";
            public const string ReportAcknowledgementV2 = "reportAcknowledgementV2";
            public const string ReportProtocol = "reportProtocol";
            public const string ReportProtocolAppendix = "reportProtocolAppendix";
            public const string ProtocolCheck = "protocolCheck";
            public const string ProtocolRefinementNotice = "protocolRefinementNotice";
            public const string ProtocolRefinementNoticeReceipt = "protocolRefinementNoticeReceipt";
            public const string DeclineNotice = "declineNotice";
            public const string Unknown = "unknown";
        }

        [ComVisible(false)]
        public static class DCStatuses
        {
            /// <summary>
            /// Lists only four statuses, with no check results, unlike FnsConstants and
            /// SfrConstants.
            /// </summary>
            public const string Unprocessed = "unprocessed";
            public const string Sending = "sending";
            public const string Received = "received";
            public const string Protocol = "protocol";
        }
    }
}
