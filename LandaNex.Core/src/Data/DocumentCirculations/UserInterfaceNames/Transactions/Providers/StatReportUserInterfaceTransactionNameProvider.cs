/*
 * Returns a display label for each stat report transaction type, covering both the original
 * protocol set and the V2 protocol set. Get runs predicates in fixed order and returns the first
 * matching label, with a fallback label that quotes any unmatched type. Each stat-report predicate
 * accepts a URN spelling and a TransactionType constant. The error and unknown-document checks
 * accept constants only.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers
{
	public class StatReportUserInterfaceTransactionNameProvider : IUserInterfaceTransactionNameProvider
	{
		public string Get(string transactionType)
		{
			// Null throws ArgumentNullException; empty or unknown strings fall through to the
			// fallback.
			if (transactionType == null) throw new ArgumentNullException(nameof(transactionType));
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
			if (IsReportReceipt(transactionType))
			{
				return "Извещение о получении отчета";
			}
			if (IsProtocolPositive(transactionType))
			{
				return "Уведомление о приеме";
			}
			if (IsProtocolNegative(transactionType))
			{
				return "Уведомление об отказе";
			}
			// Original and V2 protocol receipts return the same label, so the name alone does not
			// show which protocol set produced the receipt.
			if (IsProtocolReceipt(transactionType))
			{
				return "Извещение о получении уведомления";
			}
			// The V2 checks follow the original ones. V2 has four outcomes, positive, negative,
			// precise and reject, each with its own label, where the original set has only
			// positive and negative.
			if (IsProtocolV2Positive(transactionType))
			{
				return "Уведомление о приеме в обработку";
			}
			if (IsProtocolV2Negative(transactionType))
			{
				return "Уведомление о несоответствии формату";
			}
			if (IsProtocolV2Precise(transactionType))
			{
				return "Уведомление об уточнении";
			}
			if (IsProtocolV2Reject(transactionType))
			{
				return "Уведомление об отклонении";
			}
			if (IsProtocolV2Receipt(transactionType))
			{
				return "Извещение о получении уведомления";
			}
			// Example: "urn:transaction:statreport-protocol-v3" matches nothing and returns the
			// fallback with that text quoted.
			return "Неизвестный тип документа: '" + transactionType + "'";
		}

		/// <summary>
		/// Unlike the ION and 534 report providers, this check accepts only the two constants, not
		/// the short or URN error names.
		/// </summary>
		private static bool IsError(string transactionType)
		{
			return transactionType == TransactionType.Error
			       || transactionType == TransactionType.ErrorNotification;
		}

		private static bool IsUnknownDocuments(string transactionType)
		{
			return transactionType == TransactionType.UnknownDocuments;
		}

		/// <summary>
		/// Pairs a literal URN with the constant. Comparison is exact and case-sensitive, so a
		/// differently cased URN falls through to the fallback.
		/// </summary>
		private static bool IsReport(string transactionType)
		{
			return transactionType == "urn:transaction:statreport-report"
			       || transactionType == TransactionType.StatReport.Report;
		}

		private static bool IsReportReceipt(string transactionType)
		{
			return transactionType == "urn:transaction:statreport-receipt-report-cu"
			       || transactionType == TransactionType.StatReport.ReceiptReportCu;
		}

		private static bool IsProtocolPositive(string transactionType)
		{
			return transactionType == "urn:transaction:statreport-protocol-positive"
			       || transactionType == TransactionType.StatReport.ProtocolPositive;
		}

		private static bool IsProtocolNegative(string transactionType)
		{
			return transactionType == "urn:transaction:statreport-protocol-negative"
			       || transactionType == TransactionType.StatReport.ProtocolNegative;
		}

		private static bool IsProtocolReceipt(string transactionType)
		{
			return transactionType == "urn:transaction:statreport-protocol-receipt"
			       || transactionType == TransactionType.StatReport.ProtocolReceipt;
		}

		private static bool IsProtocolV2Positive(string transactionType)
		{
			return transactionType == "urn:transaction:statreport-protocol-v2-positive"
			       || transactionType == TransactionType.StatReport.ProtocolV2Positive;
		}

		private static bool IsProtocolV2Negative(string transactionType)
		{
			return transactionType == "urn:transaction:statreport-protocol-v2-negative"
			       || transactionType == TransactionType.StatReport.ProtocolV2Negative;
		}

		private static bool IsProtocolV2Precise(string transactionType)
		{
			return transactionType == "urn:transaction:statreport-protocol-v2-precise"
			       || transactionType == TransactionType.StatReport.ProtocolV2Precise;
		}

		private static bool IsProtocolV2Reject(string transactionType)
		{
			return transactionType == "urn:transaction:statreport-protocol-v2-reject"
			       || transactionType == TransactionType.StatReport.ProtocolV2Reject;
		}

		private static bool IsProtocolV2Receipt(string transactionType)
		{
			return transactionType == "urn:transaction:statreport-protocol-v2-receipt"
			       || transactionType == TransactionType.StatReport.ProtocolV2Receipt;
		}
	}
}
