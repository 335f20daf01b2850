/*
 * Returns a display label for each transaction type of the 534 report docflow. Get runs a fixed
 * sequence of predicates and returns the label of the first match. If nothing matches, it returns
 * a fallback label that quotes the unknown type. Most predicates accept a short name, a URN and a
 * TransactionType constant. Several predicates merge distinct outcomes under one label, for
 * example positive and negative acceptance results.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers
{
	public class Fns534ReportUserInterfaceTransactionNameProvider : IUserInterfaceTransactionNameProvider
	{
		public string Get(string transactionType)
		{
			// Null throws; every other string, including an empty one, gets some label.
			if (transactionType == null) throw new ArgumentNullException(nameof(transactionType));
			// Errors are tested before everything else. If a string matched both an error form and
			// a later form, it would show as an error.
			if (IsError(transactionType))
			{
				return "Сообщение об ошибке";
			}
			if (IsUnknownDocuments(transactionType))
			{
				return "Неизвестные документы";
			}
			if (IsReport(transactionType))
			{
				return "Отчет";
			}
			if (IsReceiptDateConfirmationAbonent(transactionType))
			{
				return "Просмотренное налогоплательщиком подтверждение даты отправки";
			}
			if (IsReportReceipt(transactionType))
			{
				return "Извещение о получении отчета инспекцией";
			}
			if (IsAcceptanceResult(transactionType))
			{
				return "Результат первичной проверки отчета";
			}
			if (IsAcceptanceResultReceiptAbonent(transactionType))
			{
				return "Просмотренный налогоплательщиком результат первичной проверки отчета";
			}
			// Both the final OK result and the precise result fall under this one label, so the
			// displayed name does not tell them apart.
			if (IsProcessingResult(transactionType))
			{
				return "Результат обработки отчета";
			}
			if (IsProcessingResultReceiptAbonent(transactionType))
			{
				return "Просмотренный налогоплательщиком результат обработки отчета";
			}
			if (IsAcceptanceResult2Ndfl(transactionType))
			{
				return "Результат обработки сведений по 2-НДФЛ";
			}
			if (IsAcceptanceResultReceipt2NdflAbonent(transactionType))
			{
				return "Просмотренный налогоплательщиком результат обработки сведений по 2-НДФЛ";
			}
			// Example: "urn:transaction:other" fails every predicate and returns the fallback with
			// the raw text quoted.
			return "Неизвестный тип документа: '" + transactionType + "'";
		}

		/// <summary>
		/// Accepts the same six forms as the ION provider's error check, with literals listed
		/// before constants; their order inside the expression has no effect.
		/// </summary>
		private static bool IsError(string transactionType)
		{
			return transactionType == "error"
			       || transactionType == "errorNotification"
			       || transactionType == "urn:transaction:error"
			       || transactionType == "urn:transaction:error-notification"
			       || transactionType == TransactionType.Error
			       || transactionType == TransactionType.ErrorNotification;
		}

		/// <summary>
		/// Only the constant is accepted; unknown documents have no short or URN alias.
		/// </summary>
		private static bool IsUnknownDocuments(string transactionType)
		{
			return transactionType == TransactionType.UnknownDocuments;
		}

		private static bool IsReport(string transactionType)
		{
			return transactionType == "report"
			       || transactionType == "urn:transaction:report534-report"
			       || transactionType == TransactionType.Fns534Report.Report;
		}

		private static bool IsReceiptDateConfirmationAbonent(string transactionType)
		{
			return transactionType == "reportConfirmationDeliveryNotification"
			       || transactionType == "urn:transaction:report534-receipt-date-confirmation-abonent"
			       || transactionType == TransactionType.Fns534Report.ReceiptDateConfirmationAbonent;
		}

		private static bool IsReportReceipt(string transactionType)
		{
			return transactionType == "reportDeliveryNotification"
			       || transactionType == "urn:transaction:report534-receipt-report-cu"
			       || transactionType == TransactionType.Fns534Report.ReceiptReportCu;
		}

		/// <summary>
		/// Positive and negative acceptance results share one label here, so the outcome is not
		/// reflected in the name.
		/// </summary>
		private static bool IsAcceptanceResult(string transactionType)
		{
			return transactionType == "acceptanceResult"
			       || transactionType == "urn:transaction:report534-acceptance-result-positive"
			       || transactionType == "urn:transaction:report534-acceptance-result-negative"
			       || transactionType == TransactionType.Fns534Report.AcceptanceResultPositive
			       || transactionType == TransactionType.Fns534Report.AcceptanceResultNegative;
		}

		private static bool IsAcceptanceResultReceiptAbonent(string transactionType)
		{
			return transactionType == "acceptanceResultDeliveryNotification"
			       || transactionType == "urn:transaction:report534-receipt-acceptance-result-abonent"
			       || transactionType == TransactionType.Fns534Report.ReceiptAcceptanceResultAbonent;
		}

		private static bool IsProcessingResult(string transactionType)
		{
			return transactionType == "processingResult"
			       || transactionType == "urn:transaction:report534-processing-result-ok"
			       || transactionType == "urn:transaction:report534-processing-result-precise"
			       || transactionType == TransactionType.Fns534Report.ProcessingResultOk
			       || transactionType == TransactionType.Fns534Report.ProcessingResultPrecise;
		}

		private static bool IsProcessingResultReceiptAbonent(string transactionType)
		{
			return transactionType == "processingResultDeliveryNotification"
			       || transactionType == "urn:transaction:report534-receipt-processing-result-abonent"
			       || transactionType == TransactionType.Fns534Report.ReceiptProcessingResultAbonent;
		}

		/// <summary>
		/// Kept separate from IsAcceptanceResult so that the 2-NDFL result gets its own label. Its
		/// short name acceptanceResult2Ndfl begins like the generic acceptanceResult, but
		/// comparison is exact, so no prefix match occurs.
		/// </summary>
		private static bool IsAcceptanceResult2Ndfl(string transactionType)
		{
			return transactionType == "acceptanceResult2Ndfl"
			       || transactionType == "urn:transaction:report534-acceptance-result-2ndfl"
			       || transactionType == TransactionType.Fns534Report.AcceptanceResult2Ndfl;
		}

		/// <summary>
		/// Matches only the short name and the URN, with no TransactionType constant.
		/// </summary>
		private static bool IsAcceptanceResultReceipt2NdflAbonent(string transactionType)
		{
			return transactionType == "acceptanceResult2NdflDeliveryNotification"
			       || transactionType == "urn:transaction:report534-receipt-acceptance-result-2ndfl-abonent";
		}
	}
}
