namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.SubjectDescriptionRequest
{
	/// <summary>
	/// Набор используемых типов документов в циркуляции
	/// "запрос для осуществления рассылки" провайдеру
	/// (Описание: email rassilka provaider.txt)
	/// </summary>
	public class SubjectDescriptionRequestDocumentTypes : DocumentTypes
	{
		/// <summary>
		/// XML-документ - запрос
		/// (Описание: 
		///		iis/wwwroot/TorUtils/TorAttachmentList.xml (OldDataTorUtils.zip)
		///		blank_rassil.txt
		///		zapros.txt
		/// )
		/// </summary>
		public readonly DocumentType Request;
		/// <summary>
		/// XML-документ - список электронных адресов инспекции
		/// (Описание: 
		///		list_rassil.txt
		/// )
		/// </summary>
		public readonly DocumentType SubjectDescription;
		/// <summary>
		/// Файл сертификата электронного адреса инспекции
		/// (Описание: 
		///		message_listrassil.txt
		/// )
		/// </summary>
		public readonly DocumentType SubjectCertificate;

		/// <summary>
		/// Конструктор
		/// </summary>
		public SubjectDescriptionRequestDocumentTypes(DCType dcType)
		{
			// Each type is bound to the circulation passed in. All three pass true as the last
			// DocumentType argument, while most other circulations here pass false.
			Request = new DocumentType(dcType, "subjectDescriptionRequest", DocumentContentTypes.Xml, true);
			SubjectDescription = new DocumentType(dcType, "subjectDescription", DocumentContentTypes.Xml, true);
			// The certificate file is not XML, so it gets the Unknown format, whose code page is
			// -1.
			SubjectCertificate = new DocumentType(dcType, "subjectCertificate", DocumentContentTypes.Unknown, true);
		}
	}
}
