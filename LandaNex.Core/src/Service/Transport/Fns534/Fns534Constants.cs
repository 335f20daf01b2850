/*
 * Holds the string constants for Fns534 transport: transaction type names, document type names and
 * one report subtype, plus a KnownTransactions array derived from the transaction type class. Some
 * strings repeat across groups, such as "report" and "errorNotification", so the group a value
 * belongs to follows from its context rather than from the string.
 */
using System.Linq;
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
    public static class Fns534Constants
    {
        public static class TransactionTypes
        {
            public const string Report = "report";
            public const string ReportConfirmationDeliveryNotification = "reportConfirmationDeliveryNotification";
            public const string Error = "error";
            public const string ErrorNotification = "errorNotification";
            public const string ReportDeliveryNotification = "reportDeliveryNotification";
            public const string AcceptanceResult = "acceptanceResult";
            public const string AcceptanceResultDeliveryNotification = "acceptanceResultDeliveryNotification";
            public const string ProcessingResult = "processingResult";
            public const string ProcessingResultDeliveryNotification = "processingResultDeliveryNotification";

            public const string AcceptanceResult2Ndfl = "acceptanceResult2Ndfl";
            public const string AcceptanceResult2NdflDeliveryNotification = "acceptanceResult2NdflDeliveryNotification";

            /// <summary>
            /// This static initializer runs once, when the type is initialized. It passes this
            /// class's own Type to GetPublicConstantsFor&lt;string&gt; and copies the result into
            /// an array, so the array's content is derived from what this class declares rather
            /// than kept as a separate hand-written list.
            /// </summary>
            public static string[] KnownTransactions = typeof(TransactionTypes).GetPublicConstantsFor<string>().ToArray();
        }

        public static class DocumentTypes
        {
            public const string Report = "report";
            public const string ReportAttachment = "reportAttachment";
            public const string Warrant = "warrant";
            public const string ReportDateConfirmation = "reportDateConfirmation";
            public const string ErrorMessage = "errorMessage";
            public const string ErrorNotification = "errorNotification";
            public const string AcceptanceResultPositive = "acceptanceResultPositive";
            public const string AcceptanceResultNegative = "acceptanceResultNegative";
            public const string ProcessingResultPositive = "processingResultPositive";
            public const string ProcessingResultNegative = "processingResultNegative";
            public const string DeliveryNotification = "deliveryNotification";

            public const string AcceptanceResult2NdflProtocol = "acceptanceResult2NdflProtocol";
            public const string AcceptanceResult2NdflRegistry = "acceptanceResult2NdflRegistry";
        }

        public static class ReportDCSubTypes
        {
            /// <summary>
            /// Unlike the camelCase strings above, this subtype value is PascalCase and equals its
            /// identifier.
            /// </summary>
            public const string Fns534Report = "Fns534Report";
        }
    }
}
