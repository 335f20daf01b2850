/*
 * String codes for the Letter flow in three groups: document kinds, letter direction and DC
 * statuses.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class LetterConstants
    {
        [ComVisible(false)]
        public static class Documents
        {
            public const string LetterDocument = "letterDocument";
            public const string LetterAttachmentDocument = "letterAttachmentDocument";
            /// <summary>
            /// Unlike the other flows, the fallback code here is letterUnknownDocument, not
            /// "unknown".
            /// </summary>
            public const string LetterUnknownDocument = "letterUnknownDocument";
            public const string LetterConfirmationDocument = "letterConfirmationDocument";
            public const string PfrLetterAcknowledgementDocument = "pfrLetterAcknowledgementDocument";
        }

        [ComVisible(false)]
        public static class LetterDirection
        {
            public const string Incoming = "incoming";
            public const string Outgoing = "outgoing";
        }

        [ComVisible(false)]
        public static class DCStatuses
        {
            /// <summary>
            /// The status "incoming" has the same text as LetterDirection.Incoming, so a bare
            /// string does not tell which group it came from.
            /// </summary>
            public const string Incoming = "incoming";
            /// <summary>
            /// Spelled notSended and sended; any stored or compared value must use these exact
            /// strings.
            /// </summary>
            public const string NotSended = "notSended";
            public const string Sended = "sended";
            public const string NewsLetter = "newsLetter";
        }
    }
}
