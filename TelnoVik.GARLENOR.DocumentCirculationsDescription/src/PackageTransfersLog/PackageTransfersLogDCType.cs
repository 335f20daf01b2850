namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfersLog
{
	/// <summary>
	/// Тип циркуляции документов
	/// "Информация о прохождении пакетного документооборота"
	/// </summary>
	public class PackageTransfersLogDCType : DCType
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		public PackageTransfersLogDCType()
			: base("PackageTransfersLog", false)
		{
			// The base constructor has already run when these lines execute. Both sets receive
			// this, so every document and transaction type refers back to this circulation.
			documentTypes = new PackageTransfersLogDocumentTypes(this);
			transactionTypes = new PackageTransfersLogTransactionTypes(this);
		}

		/// <summary>
		/// Возможные типы документов
		/// </summary>
		public PackageTransfersLogDocumentTypes DocumentTypes
		{
			get
			{
				return documentTypes;
			}
		}

		/// <summary>
		/// Возможные типы транзакций
		/// </summary>
		public PackageTransfersLogTransactionTypes TransactionTypes
		{
			get
			{
				return transactionTypes;
			}
		}

		// типы документов
		private PackageTransfersLogDocumentTypes documentTypes;
		// типы транзакций
		private PackageTransfersLogTransactionTypes transactionTypes;
	}
}
