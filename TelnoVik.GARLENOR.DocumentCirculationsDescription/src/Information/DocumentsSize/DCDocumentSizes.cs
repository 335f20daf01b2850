using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.DocumentsSize
{
	/// <summary>
	/// КодКэмп: Внедрение функционала "Отказоустойчивые КЭП" (Техническое задание: Отказоустойчивые КЭП.docx)
	/// <br/>Контейнер информации о размерах документов некоторой циркуляции
	/// </summary>
	public class DCDocumentSizes
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="dcId">Идентификатор циркуляции</param>
		/// <param name="documentSizes">Информация о документах с размерами</param>
		public DCDocumentSizes(Guid dcId, DocumentSize[] documentSizes)
		{
			// The array is kept as the caller's reference, not copied.
			this.dcId = dcId;
			this.documentSizes = documentSizes;
		}

		/// <summary>
		/// Служебный конструктор
		/// </summary>
		private DCDocumentSizes()
		{
		}

		/// <summary>
		/// Идентификатор циркуляции
		/// </summary>
		public Guid DCId
		{
			get
			{
				// Holds Guid.Empty, and DocumentSizes holds null, when the instance comes from the
				// private constructor.
				return dcId;
			}
		}

		/// <summary>
		/// Информация о документах с размерами
		/// </summary>
		public DocumentSize[] DocumentSizes
		{
			get
			{
				return documentSizes;
			}
		}

		/// <summary>
		/// Идентификатор циркуляции
		/// </summary>
		private readonly Guid dcId;

		/// <summary>
		/// Информация о документах с размерами
		/// </summary>
		private readonly DocumentSize[] documentSizes;
	}

}
