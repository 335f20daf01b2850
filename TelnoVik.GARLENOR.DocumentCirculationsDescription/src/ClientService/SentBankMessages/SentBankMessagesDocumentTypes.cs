using TelnoVik.GARLENOR.DocumentCirculationsDescription;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentBankMessages
{
	/// <summary>
	/// Типы документов
	/// </summary>
	public class SentBankMessagesDocumentTypes : DocumentTypes
	{
		/// <summary>
		/// Запрос описания циркуляции отправки сообщений в банк
		/// </summary>
		public readonly DocumentType Request;

		/// <summary>
		/// Ответ — описание циркуляции отправки сообщений в банк
		/// </summary>
		public readonly DocumentType Response;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="dcType">Тип циркуляции документов</param>
		public SentBankMessagesDocumentTypes(DCType dcType)
		{
			// Both documents are XML and pass false. The request and the response are told apart
			// only by their names.
			Request = new DocumentType(dcType, "sentBankMessagesDescriptionRequest", DocumentContentTypes.Xml, false);
			Response = new DocumentType(dcType, "sentBankMessagesDescription", DocumentContentTypes.Xml, false);
		}
	}
}
