namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Ion
{
	/// <summary>
	/// Набор используемых типов документов в циркуляции
	/// "Циркуляция документов "Наличие задолженности по уплате страховых взносов""
	/// </summary>
	public class IonDocumentTypes : DocumentTypes
	{
		/// <summary>
		/// Запрос
		/// </summary>
		public readonly DocumentType Request;

		/// <summary>
		/// Уведомление
		/// </summary>
		public readonly DocumentType RequestAcknowledgement;
	
		/// <summary>
		/// Протоколы выполнения FTP транзакций (протоколы недоставки)
		/// </summary>
		public readonly DocumentType Protocol;

		/// <summary>
		/// Справка
		/// </summary>
		public readonly DocumentType StateReport;

		/// <summary>
		/// Список операций
		/// </summary>
		public readonly DocumentType OperationsList;

		/// <summary>
		/// Список принятых отчетов
		/// </summary>
		public readonly DocumentType ReceivedReportsList;

		/// <summary>
		/// Акт сверки
		/// </summary>
		public readonly DocumentType ReviseReport;

		/// <summary>
		/// Отказ
		/// </summary>
		public readonly DocumentType Rejection;

		/// <summary>
		/// Отчет об обязательствах
		/// </summary>
		public readonly DocumentType ObligationsDischargeReport;
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public IonDocumentTypes(DCType dcType)
		{
			// All nine types are XML and pass false as the last DocumentType argument.
			Request = new DocumentType(dcType, "request", DocumentContentTypes.Xml, false);
			RequestAcknowledgement = new DocumentType(dcType, "requestAcknowledgement", DocumentContentTypes.Xml, false);
			Protocol = new DocumentType(dcType, "protocol", DocumentContentTypes.Xml, false);
			StateReport = new DocumentType(dcType, "stateReport", DocumentContentTypes.Xml, false);
			OperationsList = new DocumentType(dcType, "operationsList", DocumentContentTypes.Xml, false);
			ReceivedReportsList = new DocumentType(dcType, "receivedReportsList", DocumentContentTypes.Xml, false);
			ReviseReport = new DocumentType(dcType, "reviseReport", DocumentContentTypes.Xml, false);
			Rejection = new DocumentType(dcType, "rejection", DocumentContentTypes.Xml, false);
			ObligationsDischargeReport = new DocumentType(dcType, "obligationsDischargeReport", DocumentContentTypes.Xml, false);
		}

		/// <summary>
		/// Кодкэмп:Портал.Информационные сервисы (Техническое задание: ТорЬЮМЕН.txt). Указывает, что тип документа является документом-ответом, в контексте отпралтенного запроса 
		/// </summary>
		public bool DocumentTypeIsResponseDocument(DocumentType documentType)
		{
			// Request, acknowledgement and protocol are not responses. Every other type counts as
			// a response, including one from outside this set. A null argument throws
			// NullReferenceException.
			if (documentType.Equals(Request) ||
				documentType.Equals(RequestAcknowledgement) ||
				documentType.Equals(Protocol))
				return false;

			// A new type that is not a response must be added to the list above, or it will be
			// treated as a response.
			return true;
		}

	}
}
