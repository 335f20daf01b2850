/*
 * Returns a display label for each SFR report transaction type by exact comparison against eight
 * TransactionType.SfrReport constants in fixed order. No short or URN aliases are accepted. An
 * unmatched type returns a fallback label that quotes it, so any non-null input gets a label.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers
{
	public class SfrReportUserInterfaceTransactionNameProvider : IUserInterfaceTransactionNameProvider
	{
		public string Get(string transactionType)
		{
			if (transactionType == null) throw new ArgumentNullException(nameof(transactionType));
			if (transactionType == TransactionType.SfrReport.Report)
			{
				return "Отчет";
			}
			if (transactionType == TransactionType.SfrReport.ReportAcknowledgement)
			{
				return "Уведомление о доставке отчета";
			}
			if (transactionType == TransactionType.SfrReport.ProtocolPositive)
			{
				return "Протокол проверки";
			}
			if (transactionType == TransactionType.SfrReport.ProtocolSuppositive)
			{
				return "Уведомление об устранении ошибок и (или) несоответствий";
			}
			// The provider and abonent receipts of the protocol get separate labels. The PFR
			// provider, by contrast, has no abonent receipt case.
			if (transactionType == TransactionType.SfrReport.ProtocolProviderReceipt)
			{
				return "Уведомление о доставке протокола";
			}
			if (transactionType == TransactionType.SfrReport.ProtocolAbonentReceipt)
			{
				return "Подтверждение получения протокола проверки";
			}
			if (transactionType == TransactionType.SfrReport.DeclineNotice)
			{
				return "Уведомление об отказе в приеме пакета";
			}
			if (transactionType == TransactionType.SfrReport.ImpossibleDeliveryNotice)
			{
				return "Уведомление о невозможности доставки документа";
			}
			return "Неизвестный тип документа: '" + transactionType + "'";
		}
	}
}
