using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription {
	/// <summary>
	/// Информация об одном формате документа
	/// </summary>
	public class DocumentContentType : AbstractTypeName
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="name">Наименование формата документа</param>
		/// <param name="codePage">Кодовая страница формата</param>
		public DocumentContentType(string name, int codePage)
			: base(name)
		{
			// The name is passed to AbstractTypeName and is what GetDocumentContentType matches
			// on. Code page -1 is used by Pdf, Rtf, Doc, Xls, Unknown and Default.
			this.codePage = codePage;
		}
		
		/// <summary>
		/// Кодовая страница формата
		/// </summary>
		public int CodePage
		{
			get
			{
				return codePage;
			}
		}

		/// <summary>
		/// Кодовая страница формата
		/// </summary>
		private readonly int codePage;
	}
}
