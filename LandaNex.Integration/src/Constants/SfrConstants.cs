/*
 * String codes for the Sfr flow: document kinds and DC statuses. Several field names end in
 * Document while their values do not. For example, DeclineNoticeDocument holds
 * "reportDeclineNotice", so code must use the values and not derive them from the names.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class SfrConstants
    {     
        [ComVisible(false)]
        public static class Documents
        {
            public const string Report = "report";
            public const string ProviderProtocol = "providerProtocol";
            public const string ReportAttachment = "reportAttachment";
            /// <summary>
            /// Same text as PfrConstants.Documents.ReportAcknowledgement, so the string alone does
            /// not tell the two flows apart.
            /// </summary>
            public const string ReportAcknowledgementDocument = "reportAcknowledgement";
            public const string DeclineNoticeDocument = "reportDeclineNotice";
            public const string ImpossibleDeliveryNoticeDocument = "impossibleDeliveryNotice";
            public const string ProtocolCheckDocument = "protocolCheck";
            public const string ProtocolRefinementNoticeDocument = "protocolRefinementNotice";
            public const string Unknown = "unknown";
        }

        [ComVisible(false)]
        public static class DCStatuses
        {
            /// <summary>
            /// Same values as FnsConstants.DCStatuses without processedWarning and
            /// nonFormalProtocol.
            /// </summary>
            public const string New = "new";
            public const string CheckProcessing = "checkProcessing";
            public const string CheckedErrors = "checkedErrors";
            public const string CheckedWarnings = "checkedWarnings";
            public const string CheckedOK = "checkedOK";
            public const string Sent = "sent";
            public const string Delivered = "delivered";
            public const string Processed = "processed";
            public const string NotProcessed = "notProcessed";
        }
    }
}
