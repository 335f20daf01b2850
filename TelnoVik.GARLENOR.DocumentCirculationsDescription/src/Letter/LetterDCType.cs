namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Letter
{
	/// <summary>
	/// Кодкэмп:«Письмо» (Техническое задание: Letter.docx)
	/// <br/>Тип циркуляции документов "Письмо"
	/// </summary>
	public class LetterDCType : DCType
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		public LetterDCType() : base("Letter", true)
		{
			// Passes true to the base constructor, unlike PackageTransfersLog and
			// OrganizationInfo. The sets are built after the base constructor runs and refer back
			// through this.
			documentTypes = new LetterDocumentTypes(this);
			transactionTypes = new LetterTransactionTypes(this);
		}

		/// <summary>
		/// Кодкэмп:«Письмо» (Техническое задание: Letter.docx)
		/// <br/>Возможные типы документов
		/// </summary>
		public LetterDocumentTypes DocumentTypes
		{
			get
			{
				return documentTypes;
			}
		}

		/// <summary>
		/// Возможные типы транзакций
		/// </summary>
		public LetterTransactionTypes TransactionTypes
		{
			get
			{
				return transactionTypes;
			}
		}

		#region <описание полей>
		private LetterDocumentTypes documentTypes;
		private LetterTransactionTypes transactionTypes;
		#endregion
	}
}
