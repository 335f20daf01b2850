using TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
	/// <summary>
	/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
	/// <br/>Класс, содержащий типы контента документов (формаматы документов)
	/// </summary>
	public static class DocumentContentTypes
	{
		/// <summary>
		/// Получить тип контента документов
		/// </summary>
		/// <param name="documentContentTypeName">Наименование типа контента документов</param>
		/// <returns>Тип контента документов или Default, если такой не найден</returns>
		public static DocumentContentType GetDocumentContentType(string documentContentTypeName)
		{
			// Searches the public static fields of this class for a DocumentContentType whose
			// abstract type name matches. A name with no match returns Default instead of
			// throwing.
			try
			{
				// The type condition limits the match to DocumentContentType fields. A field of
				// any other type added here is skipped.
				SearchCondition isSubTypeOfDocumentContentType = new SearchCondition_IsDescendantOfType(typeof(DocumentContentType));
				SearchCondition abstractTypeName = new SearchCondition_AbstractTypeNameEquals(documentContentTypeName);
				// When several fields match, the first one that reflection returns wins.
				return (DocumentContentType) new FieldsSelector().GetFieldValue(
					typeof (DocumentContentTypes),
					new SearchCondition_LogicalAnd(new[] {isSubTypeOfDocumentContentType, abstractTypeName}));
			}
			catch (SubtypeNotFoundException)
			{
				// Only SubtypeNotFoundException is caught. Any other error from the search still
				// propagates.
				return Default;
			}
		}
		
		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Простой текстовый формат
		/// </summary>
		/// <example>
		/// см. plain866
		/// </example>
		public static DocumentContentType Plain866 = new DocumentContentType("plain866", 866);
		
		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Простой текстовый формат
		/// </summary>
		public static DocumentContentType Plain1251 = new DocumentContentType("plain1251", 1251);

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>XML-формат
		/// </summary>
		public static DocumentContentType Xml = new DocumentContentType("xml", 0);

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Формат языка разметки гипертекста
		/// </summary>
		public static DocumentContentType Html = new DocumentContentType("html", 1251);
		
		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Формат корпоративных документов
		/// </summary>
		public static DocumentContentType Pdf = new DocumentContentType("pdf",-1);

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Rich Text формат
		/// </summary>
		public static DocumentContentType Rtf = new DocumentContentType("rtf",-1);

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Буквально "Неизвестный формат"
		/// </summary>
		public static DocumentContentType Unknown = new DocumentContentType("unknown",-1);

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Формат документов Microsoft Word
		/// </summary>
		public static DocumentContentType Doc = new DocumentContentType("doc",-1);

		/// <summary>
		/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
		/// <br/>Формат документов Microsoft Excel
		/// </summary>
		public static DocumentContentType Xls = new DocumentContentType("xls",-1);

		/// <summary>
		/// Формат документа по умолчанию
		/// <br/>У документов такого формата будет отсутствовать соответствующее поле
		/// </summary>
		public static DocumentContentType Default = new DocumentContentType("", -1);
	}
}
