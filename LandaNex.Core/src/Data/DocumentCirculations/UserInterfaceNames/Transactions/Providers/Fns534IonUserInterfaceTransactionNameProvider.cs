/*
 * Returns a display label for each transaction type of the ION request docflow. Get tests the
 * input against a chain of predicates in fixed order and returns the label of the first one that
 * matches. Most predicates accept the TransactionType constant plus a short name and a URN
 * spelling, so different names for one transaction map to the same label. An unmatched type yields
 * a label that embeds the raw type, so unknown types still display instead of throwing.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers
{
	public class Fns534IonUserInterfaceTransactionNameProvider : IUserInterfaceTransactionNameProvider
	{
		public string Get(string transactionType)
		{
			// Null is rejected up front; an empty or unknown string falls through to the final
			// fallback label.
			if (transactionType == null) throw new ArgumentNullException(nameof(transactionType));
			if (IsRequest(transactionType))
			{
				return "Запрос ИОН";
			}
			if (IsError(transactionType))
			{
				return "Сообщение об ошибке";
			}
			if (IsReceiptDateConfirmation(transactionType))
			{
				return "Извещение о получении подтверждения даты отправки";
			}
			if (IsReceiptRequestCu(transactionType))
			{
				return "Извещение о получении запроса ИОН инспекцией";
			}
			// The bare acceptanceResult name gets its own generic label before the positive and
			// negative checks. Those checks accept only the constant and URN forms.
			if (transactionType == "acceptanceResult")
			{
				return "Результат первичной проверки запроса ИОН";
			}
			if (IsPositiveAcceptanceResult(transactionType))
			{
				return "Квитанция о приеме";
			}
			if (IsNegativeAcceptanceResult(transactionType))
			{
				return "Уведомление об отказе";
			}
			if (IsAcceptanceResultReceipt(transactionType))
			{
				return "Извещение о получении результата приема";
			}
			if (IsResponse(transactionType))
			{
				return "Ответ на запрос ИОН";
			}
			if (IsResponseReceipt(transactionType))
			{
				return "Извещение о получении ответа на запрос ИОН";
			}
			// Example: "foo" matches no check and returns the fallback text with 'foo' quoted at
			// its end.
			return "Неизвестный тип документа: '" + transactionType + "'";
		}

		/// <summary>
		/// The three alternatives are equivalent. String == compares by value, so their order
		/// inside the expression does not change the result.
		/// </summary>
		private static bool IsRequest(string transactionType)
		{
			return transactionType == TransactionType.Fns534Ion.Request
			       || transactionType == "request"
			       || transactionType == "urn:transaction:ion534-request";
		}

		private static bool IsResponseReceipt(string transactionType)
		{
			return transactionType == TransactionType.Fns534Ion.ReceiptResponseAbonent
			       || transactionType == "responseDeliveryNotification"
			       || transactionType == "urn:transaction:ion534-receipt-response-abonent";
		}

		/// <summary>
		/// Accepts both the error and the error-notification families in constant, short and URN
		/// forms, so all six show the same label.
		/// </summary>
		private static bool IsError(string transactionType)
		{
			return transactionType == TransactionType.Error
			       || transactionType == TransactionType.ErrorNotification
			       || transactionType == "error"
			       || transactionType == "urn:transaction:error"
			       || transactionType == "errorNotification"
			       || transactionType == "urn:transaction:error-notification";
		}

		private static bool IsReceiptDateConfirmation(string transactionType)
		{
			return transactionType == TransactionType.Fns534Ion.ReceiptDateConfirmationAbonent
			       || transactionType == "requestConfirmationDeliveryNotification"
			       || transactionType == "urn:transaction:ion534-receipt-date-confirmation-abonent";
		}

		private static bool IsReceiptRequestCu(string transactionType)
		{
			return transactionType == TransactionType.Fns534Ion.ReceiptRequestCu
			       || transactionType == "requestDeliveryNotification"
			       || transactionType == "urn:transaction:ion534-receipt-request-cu";
		}

		/// <summary>
		/// Unlike most checks here, no short name is accepted; only the constant and the URN match.
		/// </summary>
		private static bool IsPositiveAcceptanceResult(string transactionType)
		{
			return transactionType == TransactionType.Fns534Ion.AcceptanceResultPositive
			       || transactionType == "urn:transaction:ion534-acceptance-result-positive";
		}

		private static bool IsNegativeAcceptanceResult(string transactionType)
		{
			return transactionType == TransactionType.Fns534Ion.AcceptanceResultNegative
			       || transactionType == "urn:transaction:ion534-acceptance-result-negative";
		}

		private static bool IsAcceptanceResultReceipt(string transactionType)
		{
			return transactionType == TransactionType.Fns534Ion.ReceiptAcceptanceResultAbonent
			       || transactionType == "acceptanceResultDeliveryNotification"
			       || transactionType == "urn:transaction:ion534-receipt-acceptance-result-abonent";
		}

		private static bool IsResponse(string transactionType)
		{
			return transactionType == TransactionType.Fns534Ion.Response
			       || transactionType == "response"
			       || transactionType == "urn:transaction:ion534-response";
		}
	}
}
