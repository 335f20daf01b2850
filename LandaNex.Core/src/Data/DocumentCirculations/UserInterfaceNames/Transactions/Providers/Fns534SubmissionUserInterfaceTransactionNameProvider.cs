/*
 * Returns a display label for each transaction type of the 534 submission docflow by comparing the
 * input to TransactionType constants one at a time. Only the constants are recognized, with no
 * short or URN aliases. An unmatched type returns a fallback label that quotes it.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers
{
	public class Fns534SubmissionUserInterfaceTransactionNameProvider : IUserInterfaceTransactionNameProvider
	{
		public string Get(string transactionType)
		{
			if (transactionType == null) throw new ArgumentNullException(nameof(transactionType));
			if (transactionType == TransactionType.Fns534Submission.Submission)
			{
				return "Представление";
			}
			if (transactionType == TransactionType.Fns534Submission.ReceiptDateConfirmationAbonent)
			{
				return "Извещение о получении подтверждения даты отправки";
			}
			if (transactionType == TransactionType.Fns534Submission.ReceiptSubmissionCu)
			{
				return "Извещение о получении представления инспекцией";
			}
			if (transactionType == TransactionType.Fns534Submission.AcceptanceResultNegative)
			{
				return "Уведомление об отказе";
			}
			if (transactionType == TransactionType.Fns534Submission.AcceptanceResultPositive)
			{
				return "Квитанция о приеме";
			}
			if (transactionType == TransactionType.Fns534Submission.ReceiptAcceptanceResultAbonent)
			{
				return "Извещение о получении результата обработки представления";
			}
			// Any string not equal to one of the six constants above lands here, including an
			// empty one.
			return "Неизвестный тип документа: '" + transactionType + "'";
		}
	}
}
