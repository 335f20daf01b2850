/*
 * Holds two nested sets of string codes for one flow: the document kinds a DC may contain and the
 * status values a DC can carry. Several values, such as report and protocol, match codes in the
 * other flows' classes. A bare string therefore does not identify which flow it came from unless
 * the flow is known separately.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class FnsConstants
    {
        [ComVisible(false)]
        public static class Documents
        {
            public const string Report = "report";
            public const string ReportAttachment = "reportAttachment";
            public const string DeliveryNotification = "deliveryNotification";
            public const string ReportDateConfirmation = "reportDateConfirmation";
            public const string AcceptanceResultPositive = "acceptanceResultPositive";
            public const string AcceptanceResultNegative = "acceptanceResultNegative";
            public const string AcceptanceResult2NdflProtocol = "acceptanceResult2NdflProtocol";
            public const string AcceptanceResult2NdflRegistry = "acceptanceResult2NdflRegistry";
            public const string ProcessingResultPositive = "processingResultPositive";
            public const string ProcessingResultNegative = "processingResultNegative";
            public const string ProviderProtocol = "providerProtocol";
            public const string Confirmation = "confirmation";
            public const string Protocol = "protocol";
            public const string GprNotification = "gprNotification";
            public const string ErrorMessage = "errorMessage";
            public const string ErrorNotification = "errorNotification";
            public const string Warrant = "warrant";
            public const string WarrantProviderProtocol = "warrantProviderProtocol";
            /// <summary>
            /// Fallback for a document matching none of the codes above. The same "unknown" text is
            /// used by the Documents classes of FnsIon, Pfr and Sfr.
            /// </summary>
            public const string Unknown = "unknown";
        }

        [ComVisible(false)]
        public static class DCStatuses
        {
             public const string New = "new";
             public const string CheckProcessing = "checkProcessing";
             /// <summary>
             /// The three checked values parallel the three outcomes in CheckResultConstants but
             /// are different strings, so one set cannot be compared directly with the other.
             /// </summary>
             public const string CheckedErrors = "checkedErrors";
             public const string CheckedWarnings = "checkedWarnings";
             public const string CheckedOK = "checkedOK";
             public const string Sent = "sent";
             public const string Delivered = "delivered";
             public const string Processed = "processed";
             /// <summary>
             /// processedWarning, like nonFormalProtocol below, has no counterpart in
             /// SfrConstants.DCStatuses, which otherwise lists the same values.
             /// </summary>
             public const string ProcessedWarning = "processedWarning";
             public const string NotProcessed = "notProcessed";
             public const string NonFormalProtocol = "nonFormalProtocol";
        }
    }
}
