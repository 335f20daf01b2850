namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.AccountSuspension
{
	/// <summary>
	/// Тип транзакций документооборотов "Документооборот о приостановлении счета"
	/// </summary>
	public class AccountSuspensionTransactionTypes : TransactionTypes
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="dcType">Тип документооборота, к которому относятся данные транзакции</param>
		public AccountSuspensionTransactionTypes(DCType dcType)
			: base(dcType)
		{
			Verdict = new TransactionType("verdict", DCType);
			VerdictConfirmation = new TransactionType("verdictConfirmation", DCType);
			// VerdictSignature is registered under the name verdictReceipt. That string, not the
			// field name, is what gets written and looked up.
			VerdictSignature = new TransactionType("verdictReceipt", DCType);
		}

		/// <summary>
		/// Решение
		/// </summary>
		public readonly TransactionType Verdict;

		/// <summary>
		/// Уведомление о получении решения
		/// </summary>
		public readonly TransactionType VerdictConfirmation;

		/// <summary>
		/// Квитанция о принятии получении решения
		/// </summary>
		public readonly TransactionType VerdictSignature;
	}
}
