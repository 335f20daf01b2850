/*
 * Returns a display label for each PFR report transaction type, covering the BPI and EDOK constant
 * families as well as short names. Get checks predicates in fixed order and returns the first
 * matching label. Unmatched input yields a fallback label that quotes the type. Several forms
 * collapse onto one label, so the label alone does not identify the transaction type.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers
{
	public class PfrReportUserInterfaceTransactionNameProvider : IUserInterfaceTransactionNameProvider
	{
		public string Get(string transactionType)
		{
			if (transactionType == null) throw new ArgumentNullException(nameof(transactionType));
			if (IsUnknownDocuments(transactionType))
			{
				return "Неизвестные документы";
			}
			if (IsReport(transactionType))
			{
				return "Сведения ПФР";
			}
			if (IsReportAcknowledgement(transactionType))
			{
				return "Подтверждение о получении";
			}
			if (IsSendError(transactionType))
			{
				return "Сообщение об ошибке";
			}
			// The bare protocol name, the BPI negative protocol and the positive protocol below
			// all return the same label; only the suppositive form gets a different one.
			if (transactionType == "protocol")
			{
				return "Протокол проверки";
			}
			if (transactionType == TransactionType.PfrReport.BPI.ProtocolNegative)
			{
				return "Протокол проверки";
			}
			if (IsPositiveProtocol(transactionType))
			{
				return "Протокол проверки";
			}
			if (IsSuppositiveProtocol(transactionType))
			{
				return "Уведомление об устранении ошибок";
			}
			if (IsDeclineNotice(transactionType))
			{
				return "Уведомление об отказе";
			}
			if (IsProtocolReceipt(transactionType))
			{
				return "Уведомление о доставке протокола";
			}
			return "Неизвестный тип документа: '" + transactionType + "'";
		}

		private static bool IsReport(string transactionType)
		{
			return transactionType == "report"
			       || transactionType == TransactionType.PfrReport.Report;
		}

		private static bool IsReportAcknowledgement(string transactionType)
		{
			return transactionType == "reportAcknowledgement"
			       || transactionType == TransactionType.PfrReport.ReportAcknowledgement;
		}

		/// <summary>
		/// Accepts only the short name and a constant outside the BPI and EDOK groups. The
		/// suppositive and decline checks use EDOK constants instead.
		/// </summary>
		private static bool IsPositiveProtocol(string transactionType)
		{
			return transactionType == "protocolPositive"
			       || transactionType == TransactionType.PfrReport.ProtocolPositive;
		}

		private static bool IsSuppositiveProtocol(string transactionType)
		{
			return transactionType == "protocolSuppositive"
			       || transactionType == TransactionType.PfrReport.EDOK.ProtocolSuppositive;
		}

		private static bool IsDeclineNotice(string transactionType)
		{
			return transactionType == "declineNotice"
			       || transactionType == TransactionType.PfrReport.EDOK.DeclineNotice;
		}

		private static bool IsSendError(string transactionType)
		{
			return transactionType == "reportSendError"
			       || transactionType == TransactionType.PfrReport.BPI.SendError;
		}

		/// <summary>
		/// Merges three forms into one delivery label: the short name, the BPI protocol receipt and
		/// the EDOK provider receipt.
		/// </summary>
		private static bool IsProtocolReceipt(string transactionType)
		{
			return transactionType == "protocolReceipt"
			       || transactionType == TransactionType.PfrReport.BPI.ProtocolReceipt
			       || transactionType == TransactionType.PfrReport.EDOK.ProtocolProviderReceipt;
		}

		/// <summary>
		/// Only the constant matches, and Get runs this check first.
		/// </summary>
		private static bool IsUnknownDocuments(string transactionType)
		{
			return transactionType == TransactionType.UnknownDocuments;
		}
	}
}
