namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcLetter
{
	/// <summary>
	/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
	/// <br/>Тип транзакций документооборотов "Циркуляция письма ГНИВЦ"
	/// </summary>
	public class GnivcLetterTransactionTypes : TransactionTypes
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="dcType">Тип документооборота, к которому относятся данные транзакции</param>
		public GnivcLetterTransactionTypes(DCType dcType)
			: base(dcType)
		{
			// Passes the inherited DCType, not the dcType argument.
			// ObjectXmlSerializer_TransactionType writes these strings as transaction names and
			// looks them up again when reading. Renaming one breaks reading data that was stored
			// earlier.
			letter = new TransactionType("letter", DCType);
			letterReceipt = new TransactionType("letterReceipt", DCType);
			confirmation = new TransactionType("confirmation", DCType);
			confirmationReceipt = new TransactionType("confirmationReceipt", DCType);
		}

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Письмо
		/// </summary>
		public TransactionType Letter
		{
			get
			{
				return letter;
			}
		}

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Уведомление о получении письма
		/// </summary>
		public TransactionType LetterReceipt
		{
			get
			{
				return letterReceipt;
			}
		}

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Ответ
		/// </summary>
		public TransactionType Confirmation
		{
			get
			{
				return confirmation;
			}
		}

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Уведомление о получении ответа
		/// </summary>
		public TransactionType ConfirmationReceipt
		{
			get
			{
				return confirmationReceipt;
			}
		}

		/// <summary>
		/// Письмо
		/// </summary>
		private readonly TransactionType letter;
		/// <summary>
		/// Уведомление о получении письма
		/// </summary>
		private readonly TransactionType letterReceipt;
		/// <summary>
		/// Ответ
		/// </summary>
		private readonly TransactionType confirmation;
		/// <summary>
		/// Уведомление о получении ответа
		/// </summary>
		private readonly TransactionType confirmationReceipt;
	}
}
