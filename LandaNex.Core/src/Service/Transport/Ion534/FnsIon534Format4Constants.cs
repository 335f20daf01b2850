/*
 * Names the short string values for this format's transactions and documents, with a table of
 * known transaction names and an obsolete label lookup. KnownTransactions is filled once, at type
 * initialization, by calling GetPublicConstantsFor<string> on typeof(TransactionTypes). The list
 * therefore follows whatever constants that extension finds on the class, without hand edits.
 * FnsIon534KEApiConstants covers the same concepts with urn-style values, but there the acceptance
 * result is two transactions instead of one.
 */
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    public static class FnsIon534Format4Constants
    {
        public class TransactionTypes
        {
            public const string Request = "request";
            public const string RequestConfirmationDeliveryNotification = "requestConfirmationDeliveryNotification";
            public const string Error = "error";
            public const string ErrorNotification = "errorNotification";
            public const string RequestDeliveryNotification = "requestDeliveryNotification";
            public const string AcceptanceResult = "acceptanceResult";
            public const string AcceptanceResultDeliveryNotification = "acceptanceResultDeliveryNotification";
            public const string Response = "response";
            public const string ResponseDeliveryNotification = "responseDeliveryNotification";

            /// <summary>
            /// Callers still compile against this method but get an obsolete warning that points to
            /// Fns534IonUserInterfaceTransactionNameProvider.
            /// </summary>
            [System.Obsolete("см. Fns534IonUserInterfaceTransactionNameProvider")]
            public static string GetUserText(string transactionType)
            {
                switch (transactionType)
                {
                case Request:
                    return "Запрос ИОН";
                case RequestConfirmationDeliveryNotification:
                    return "Просмотренное налогоплательщиком подтверждение даты отправки";
                // Error and ErrorNotification fall through to the same label, so the label alone
                // can't tell them apart.
                case Error:
                case ErrorNotification:
                    return "Сообщение об ошибке";
                case RequestDeliveryNotification:
                    return "Извещение о получении запроса ИОН инспекцией";
                case AcceptanceResult:
                    return "Результат первичной проверки запроса ИОН";
                case AcceptanceResultDeliveryNotification:
                    return "Просмотренный налогоплательщиком результат первичной проверки запроса ИОН";
                case Response:
                    return "Ответ на запрос ИОН";
                case ResponseDeliveryNotification:
                    return "Просмотренный налогоплательщиком ответ на запрос ИОН";
                // Unknown or null input yields a label that embeds the raw value instead of
                // throwing.
                default:
                    return $"Неизвестный документ (пакет {transactionType})";
                }
            }

            /// <summary>
            /// Constant values are literals in the type's metadata, so they are available to this
            /// initializer wherever the field is declared. The array is built once per AppDomain.
            /// </summary>
            public static string[] KnownTransactions = typeof(TransactionTypes).GetPublicConstantsFor<string>().ToArray();
        }

        public class DocumentTypes
        {
            public const string Request = "request";
            public const string Warrant = "warrant";
            public const string WarrantDescription = "warrantDescription";
            public const string RequestDateConfirmation = "requestDateConfirmation";
            public const string ErrorMessage = "errorMessage";
            public const string ErrorNotification = "errorNotification";
            /// <summary>
            /// Document types split the acceptance result into positive and negative, while
            /// TransactionTypes has a single AcceptanceResult.
            /// </summary>
            public const string AcceptanceResultPositive = "acceptanceResultPositive";
            public const string AcceptanceResultNegative = "acceptanceResultNegative";
            public const string DeliveryNotification = "deliveryNotification";
            public const string Response = "response";
        }
    }
}
