/*
 * Holds the urn identifiers for ION 534 transactions and documents as full strings. Transactions
 * use the urn:transaction: prefix and documents use urn:document:. The prefix is part of each
 * value, not added elsewhere in these classes.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    public static class FnsIon534KEApiConstants
    {
        public class TransactionTypes
        {
            public const string Request = "urn:transaction:ion534-request";
            public const string RequestConfirmationDeliveryNotification = "urn:transaction:ion534-receipt-date-confirmation-abonent";
            /// <summary>
            /// Error and ErrorNotification, and their document counterparts, carry no ion534
            /// segment, unlike the other values here.
            /// </summary>
            public const string Error = "urn:transaction:error";
            public const string ErrorNotification = "urn:transaction:error-notification";
            public const string RequestDeliveryNotification = "urn:transaction:ion534-receipt-request-cu";
            /// <summary>
            /// The acceptance result is two transaction types here, positive and negative, while
            /// FnsIon534Format4Constants.TransactionTypes has a single AcceptanceResult.
            /// </summary>
            public const string AcceptanceResultPositive = "urn:transaction:ion534-acceptance-result-positive";
            public const string AcceptanceResultNegative = "urn:transaction:ion534-acceptance-result-negative";
            public const string AcceptanceResultDeliveryNotification = "urn:transaction:ion534-receipt-acceptance-result-abonent";
            public const string Response = "urn:transaction:ion534-response";
            public const string ResponseDeliveryNotification = "urn:transaction:ion534-receipt-response-abonent";
        }

        public class DocumentTypes
        {
            public const string Request = "urn:document:ion534-request";
            /// <summary>
            /// There is no value here to match the WarrantDescription document type in
            /// FnsIon534Format4Constants.
            /// </summary>
            public const string Warrant = "urn:document:ion534-warrant";
            public const string RequestDateConfirmation = "urn:document:ion534-date-confirmation";
            public const string ErrorMessage = "urn:document:error";
            public const string ErrorNotification = "urn:document:error-notification";
            public const string AcceptanceResultPositive = "urn:document:ion534-acceptance-result-positive";
            public const string AcceptanceResultNegative = "urn:document:ion534-acceptance-result-negative";
            public const string DeliveryNotification = "urn:document:ion534-receipt";
            public const string Response = "urn:document:ion534-response";
        }
    }
}
