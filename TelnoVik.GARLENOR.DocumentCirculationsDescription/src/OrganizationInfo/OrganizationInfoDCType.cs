namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationInfo
{
	/// <summary>
	/// "Реквизиты организаций. Квитанция о получении реквизитов"
	/// </summary>
	public class OrganizationInfoDCType : DCType
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		public OrganizationInfoDCType()
			: base("OrganizationInfo", false)
		{
			// The base constructor gets false, as in PackageTransfersLog. Both sets take this, so
			// their types point back at this circulation.
			documentTypes = new OrganizationInfoDocumentTypes(this);
			transactionTypes = new OrganizationInfoTransactionTypes(this);
		}

		/// <summary>
		/// Возможные типы документов
		/// </summary>
		public OrganizationInfoDocumentTypes DocumentTypes
		{
			get
			{
				return documentTypes;
			}
		}

		/// <summary>
		/// Возможные типы транзакций
		/// </summary>
		public OrganizationInfoTransactionTypes TransactionTypes
		{
			get
			{
				return transactionTypes;
			}
		}

		// типы документов
		private OrganizationInfoDocumentTypes documentTypes;
		// типы транзакций
		private OrganizationInfoTransactionTypes transactionTypes;
	}
}
