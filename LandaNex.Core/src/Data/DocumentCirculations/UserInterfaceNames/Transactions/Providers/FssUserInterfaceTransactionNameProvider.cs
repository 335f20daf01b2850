/*
 * Returns a display label for each FSS report transaction type by exact comparison against five
 * TransactionType.FssReport constants. When none match, it returns a fallback label that quotes
 * the type.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers
{
	public class FssUserInterfaceTransactionNameProvider : IUserInterfaceTransactionNameProvider
	{
		public string Get(string transactionType)
		{
			if (transactionType == null) throw new ArgumentNullException(nameof(transactionType));
			if (transactionType == TransactionType.FssReport.Report)
			{
				return "Отчет";
			}
			if (transactionType == TransactionType.FssReport.Error)
			{
				return "Сообщение об ошибке";
			}
			// Negative and suppositive processing results share one protocol label; only the
			// positive result gets a distinct receipt label.
			if (transactionType == TransactionType.FssReport.ProcessingResultNegative)
			{
				return "Протокол обработки отчета";
			}
			if (transactionType == TransactionType.FssReport.ProcessingResultSuppositive)
			{
				return "Протокол обработки отчета";
			}
			if (transactionType == TransactionType.FssReport.ProcessingResultPositive)
			{
				return "Квитанция";
			}
			return "Неизвестный тип документа: '" + transactionType + "'";
		}
	}
}
