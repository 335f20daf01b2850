namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfersLog
{
	/// <summary>
	/// Набор используемых типов документов в циркуляции
	/// "Запрос на получение информации о движении пакетов"
	/// (Формат пакетов см. в файле подробные сведения формата пакетов.txt)
	/// </summary>
	public class PackageTransfersLogDocumentTypes : DocumentTypes
	{
		/// <summary>
		/// Документ - запрос о пакетах
		/// </summary>
		public readonly DocumentType LogRequest;
		/// <summary>
		/// Документ - информация о пакетах
		/// </summary>
		public readonly DocumentType Log;
		
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="dcType">Тип циркуляции документов</param>
		public PackageTransfersLogDocumentTypes(DCType dcType)
		{
			// Both documents are XML and pass false as the last DocumentType argument, unlike the
			// subject description request types.
			LogRequest = new DocumentType(dcType, "logRequest", DocumentContentTypes.Xml, false);
			Log = new DocumentType(dcType, "log", DocumentContentTypes.Xml, false);
		}
	}
}
