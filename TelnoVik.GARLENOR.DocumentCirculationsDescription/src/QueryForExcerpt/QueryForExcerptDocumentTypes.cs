namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.QueryForExcerpt
{
	/// <summary>
	/// Набор используемых типов документов в циркуляции
	/// "Циркуляция документов "Запрос выписки""
	/// </summary>
	public class QueryForExcerptDocumentTypes : DocumentTypes
	{
		/// <summary>
		/// Запрос
		/// </summary>
		/// <example>
		/// см queryForExcerpt
		/// </example>
		public readonly DocumentType QueryForExcerpt;

		/// <summary>
		/// Протоколы выполнения FTP транзакций (протоколы недоставки)
		/// </summary>
		/// <example>
		/// см protocol
		/// </example>
		public readonly DocumentType Protocol;
		
		/// <summary>
		/// Выписка
		/// </summary>
		/// <example>
		/// см excerpt
		/// </example>
		public readonly DocumentType Excerpt;
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public QueryForExcerptDocumentTypes(DCType dcType)
		{
			QueryForExcerpt = new DocumentType(dcType, "queryForExcerpt", DocumentContentTypes.Plain866, false);
			// The protocol uses Plain1251, while the query and the excerpt use Plain866, so the
			// two text kinds declare different code pages.
			Protocol = new DocumentType(dcType, "protocol", DocumentContentTypes.Plain1251, false);
			Excerpt = new DocumentType(dcType, "excerpt", DocumentContentTypes.Plain866, false);
		}
	}
}
