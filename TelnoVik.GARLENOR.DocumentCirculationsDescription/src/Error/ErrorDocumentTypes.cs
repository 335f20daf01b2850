namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Error
{
	/// <summary>
	/// Набор используемых типов документов в циркуляции
	/// "Техническая ошибка при документообороте"
	/// </summary>
	public class ErrorDocumentTypes : DocumentTypes
	{
		/// <summary>
		/// Кодкэмп:Внедрение функционала "Отказоустойчивые КЭП" (Техническое задание: Отказоустойчивые КЭП.docx)
		/// <br/>error - Файл с информацией о технической ошибке (посылается читателям транзакции).
		/// </summary>
		public readonly DocumentType Error;

		/// <summary>
		/// Конструктор
		/// </summary>
		public ErrorDocumentTypes(DCType dcType)
		{
			// The error file is XML and passes true as the last argument, like the subject
			// description types.
			Error = new DocumentType(dcType, "error", DocumentContentTypes.Xml, true);
		}
	}
}
