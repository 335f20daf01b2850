namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PFRReport
{
	/// <summary>
	/// Допустимые типы документов
	/// </summary>
	public class PFRReportDocumentTypes : DocumentTypes
	{
		/// <summary>
		/// Кодкэмп:Сдача форм (Техническое задание: TeltaVex.GARLENOR.DocumentCirculation.ReportPFR.doc)
		/// <br/>Пачка отчетности по взносам
		/// </summary>
		public readonly DocumentType Report;

		/// <summary>
		/// Кодкэмп:Сдача форм (Техническое задание: TeltaVex.GARLENOR.DocumentCirculation.ReportPFR.doc)
		/// <br/>Пачка отчетности по происшествиям
		/// </summary>
		public readonly DocumentType ADVReport;

		/// <summary>
		/// Кодкэмп:Сдача форм (Техническое задание: TeltaVex.GARLENOR.DocumentCirculation.ReportPFR.doc)
		/// <br/>rossladra - Квитанция
		/// </summary>
		public readonly DocumentType ReportAcknowledgement;

		/// <summary>
		/// Кодкэмп:Сдача форм (Техническое задание: TeltaVex.GARLENOR.DocumentCirculation.ReportPFR.doc)
		/// <br/>errors,info,warn - Протокол 
		/// </summary>
		public readonly DocumentType Protocol;

		/// <summary>
		/// Кодкэмп:Сдача форм (Техническое задание: TeltaVex.GARLENOR.DocumentCirculation.ReportPFR.doc)
		/// <br/>Протокол контроля отчетности главбуха
		/// </summary>
		public readonly DocumentType ProtocolAppendix;

		/// <summary>
		/// Кодкэмп:«Сдача форм. ПФР» (Техническое задание: PFR_description.docx)
		/// <br/>Автоматическое описание отчетности ПФР
		/// предоставляется при запросе циркуляции
		/// </summary>
		public readonly DocumentType ReportDescription;

		/// <summary>
		/// Кодкэмп:«Сдача форм. ПФР» (Техническое задание: PFR_description.docx)
		/// <br/>Схемотехническое описание ПФР отчета (системотехническое)
		/// не предоставляется никому
		/// </summary>
		public readonly DocumentType ReportProviderDescription;

		/// <summary>
		/// Конструктор
		/// </summary>
		public PFRReportDocumentTypes(DCType dcType)
		{
			// Both bunch kinds use the Plain866 text format. The acknowledgement and protocol that
			// follow are XML.
			Report = new DocumentType(dcType, "bunch", DocumentContentTypes.Plain866, false);
			ADVReport = new DocumentType(dcType, "advBunch", DocumentContentTypes.Plain866, false);
			ReportAcknowledgement = new DocumentType(dcType, "reportAcknowledgement", DocumentContentTypes.Xml, false);
			Protocol = new DocumentType(dcType, "protocol", DocumentContentTypes.Xml, false);
			// Only the appendix to the control protocol is HTML, with code page 1251.
			ProtocolAppendix = new DocumentType(dcType, "protocolAppendix", DocumentContentTypes.Html, false);
			// Both description types are built as NotShownDocumentType. Of the types in this
			// circulation, only the provider description passes true as the last argument.
			ReportDescription = new NotShownDocumentType(dcType, "reportDescription", DocumentContentTypes.Xml, false);
			ReportProviderDescription = new NotShownDocumentType(dcType, "reportProviderDescription", DocumentContentTypes.Xml, true);
		}
	}
}
