/*
 * Names the string values used for this DCType's transactions and documents. Transaction names and
 * document names live in separate classes, and several values repeat across them, such as report,
 * confirmation, protocol and notification. A value therefore only has meaning together with the
 * category it was read as. GetAll lists the transaction types by hand rather than discovering
 * them.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public static class FnsGprReportConstants
    {
        public const string DCType = "GPRReport";

        public static class TransactionTypes
        {
            public const string Report = "report";
            public const string Confirmation = "confirmation";
            public const string ConfirmationReceipt = "confirmationReceipt";
            public const string ReportReceipt = "reportReceipt";
            public const string SavedReportReceipt = "savedReportReceipt";
            public const string Protocol = "protocol";
            public const string ProtocolReceipt = "protocolReceipt";
            public const string Notification = "notification";
            public const string SavedNotification = "savedNotification";

            /// <summary>
            /// Returns a new array on every call, in declaration order, so a caller that changes it
            /// can't affect other callers. A transaction constant added above must also be added
            /// here, or GetAll will leave it out.
            /// </summary>
            public static string[] GetAll()
            {
                return new[]
                {
                    Report,
                    Confirmation,
                    ConfirmationReceipt,
                    ReportReceipt,
                    SavedReportReceipt,
                    Protocol,
                    ProtocolReceipt,
                    FnsGprReportConstants.TransactionTypes.Notification,
                    SavedNotification
                };
            }
        }

        public static class DocumentTypes
        {
            /// <summary>
            /// Each container type is its own value, separate from the matching non-container type,
            /// for example reportContainer versus report.
            /// </summary>
            public const string ReportContainer = "reportContainer";
            public const string Report = "report";
            public const string Description = "description";
            public const string Info = "info";
            public const string ConfirmationReceipt = "confirmationReceipt";
            public const string Receipt = "receipt";
            public const string Protocol = "protocol";
            public const string ReceiptContainer = "receiptContainer";
            public const string Notification = "notification";
            public const string NotificationContainer = "notificationContainer";
            public const string ProtocolContainer = "protocolContainer";
            public const string Confirmation = "confirmation";
            public const string ConfirmationDescription = "confirmationDescription";
        }
    }
}
