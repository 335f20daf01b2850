/*
 * Supplies the string names for this DCType's transactions and documents, and turns a transaction
 * name into a Russian label for display. ComVisible(false) on each class keeps these types hidden
 * from COM.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fss
{
    [ComVisible(false)]
    public static class FssConstants
    {
        public const string DCType = "Fss";

        [ComVisible(false)]
        public static class TransactionTypes
        {
            public const string Report = "report";
            public const string ReportDeliveryNotification = "reportDeliveryNotification";
            public const string Protocol = "protocol";

            /// <summary>
            /// Matching is exact and case-sensitive. Any other name, including null, falls to the
            /// default and yields a label that embeds the raw name (empty for null), so the method
            /// never throws.
            /// </summary>
            public static string GetUserText(string transactionName)
            {
                switch (transactionName)
                {
                case Report:
                    return "Отчет";
                case ReportDeliveryNotification:
                    return "Извещение о получении отчета инспекцией";
                case Protocol:
                    return "Результат обработки отчета";
                default:
                    return $"Неизвестный документ (пакет {transactionName})";
                }
            }
        }

        [ComVisible(false)]
        public static class DocumentTypes
        {
            public const string Report = "report";
            public const string ReportDescription = "reportDescription";

            public const string SenderDescription = "senderDescription";
            public const string SenderCertificate = "senderCertificate";

            /// <summary>
            /// Shares its value with TransactionTypes.ReportDeliveryNotification. Report and
            /// Protocol likewise repeat across both classes.
            /// </summary>
            public const string ReportDeliveryNotification = "reportDeliveryNotification";
            public const string Error = "error";

            public const string Protocol = "protocol";
            public const string ProtocolError = "protocolError";
        }
    }
}
