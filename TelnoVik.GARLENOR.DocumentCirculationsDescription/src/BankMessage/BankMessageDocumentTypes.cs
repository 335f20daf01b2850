namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.BankMessage
{
	/// <summary>
	/// Набор используемых типов документов в циркуляции
	/// "Циркуляция документов "Отправка сообщения в банк"" (см. BankMessageConversation.doc)
	/// </summary>
	public class BankMessageDocumentTypes : DocumentTypes
	{
		/// <summary>
		/// Файл сообщения
		///(см. fm/mp0000rs.087)
		/// </summary>
		public readonly DocumentType Message;

		/// <summary>
		/// Квитанция, подтверждающая доставку сообщения в банк
		/// (см. quittance.xml)
		/// </summary>
		public readonly DocumentType Confirmation;
	
		/// <summary>
		/// Квитанция о приеме ценного сообщения
		/// </summary>
		public readonly DocumentType Acknowledgement;
		
		/// <summary>
		/// Протоколы выполнения FTP транзакций (протоколы недоставки)
		/// </summary>
		public readonly DocumentType Protocol;

		/// <summary>
		/// Конструктор
		/// </summary>
		public BankMessageDocumentTypes(DCType dcType)
		{
			// Message, acknowledgement and protocol are Plain866 text. Only the delivery
			// confirmation is XML, and only it passes true as the last argument.
			Message = new DocumentType(dcType, "message", DocumentContentTypes.Plain866, false);
			Confirmation = new DocumentType(dcType, "confirmation", DocumentContentTypes.Xml, true);
			Acknowledgement = new DocumentType(dcType, "acknowledgement", DocumentContentTypes.Plain866, false);
			// Other circulations also use the name protocol. Each DocumentType is tied to the
			// dcType it was built with.
			Protocol = new DocumentType(dcType, "protocol", DocumentContentTypes.Plain866, false);
		}
	}
}
