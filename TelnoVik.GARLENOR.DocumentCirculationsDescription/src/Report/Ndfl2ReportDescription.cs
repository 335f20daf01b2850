namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Report
{
	using System;

	/// <summary>
	/// Описатель документа (по сути архива) "Отчёт НДФЛ-2"
	/// </summary>
	public class Ndfl2ReportDescription
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="infType">Тип сведений</param>
		/// <param name="idPol">Идентификатор организации в отчёте</param>
		/// <param name="formName">Имя внутреннего файла с данными формы</param>
		/// <param name="personFullName">Полное имя ФЛ</param>
		/// <param name="personInn">Инн ФЛ</param>
		/// <param name="personKpp">Кпп ФЛ</param>
		/// <param name="fileGuid">Идентификатор файла порции данных</param>
		/// <param name="fileDate">Дата формирования файла порции данных</param>
		/// <param name="numberOfPersonsInReport">Число персонифицированных записей в документе (отчёте) (0, если нет данных об этом)</param>
		/// <param name="finalIfnsCode">Код ИФНС, последнего предшествующего рассылке представления данной порции уточнённого отчёта в органы ФТС</param>
		public Ndfl2ReportDescription(
			string infType,
			string idPol,
			string formName,
			string personFullName,
			string personInn,
			string personKpp,
			Guid fileGuid,
			DateTime fileDate,
			int numberOfPersonsInReport,
			string finalIfnsCode)
			:
			this()
		{
			// Chaining to this() runs the private constructor first. Its body is empty, so the
			// fields are set only by these assignments.
			this.infType = infType;
			this.idPol = idPol;
			this.formName = formName;
			this.personFullName = personFullName;
			this.personInn = personInn;
			this.personKpp = personKpp;
			this.fileGuid = fileGuid;
			this.fileDate = fileDate;
			// A value of 0 means the number of persons is not known, not that the report holds no
			// persons. The shorter constructor always stores 0.
			this.numberOfPersonsInReport = numberOfPersonsInReport;
			this.finalIfnsCode = finalIfnsCode;
		}

		/// <summary>
		/// Конструктор. Задаёт так же как и предыдущий, но с нулевым NumberOfPersonsInReport
		/// </summary>
		public Ndfl2ReportDescription(
			string infType,
			string idPol,
			string formName,
			string personFullName,
			string personInn,
			string personKpp,
			Guid fileGuid,
			DateTime fileDate,
			string finalIfnsCode)
			:
			this(infType, idPol, formName, personFullName, personInn, personKpp, fileGuid, fileDate, 0, finalIfnsCode)
		{
		}

		/// <summary>
		/// Тип сведений
		/// </summary>
		public string InfType
		{
			get
			{
				return infType;
			}
		}

		/// <summary>
		/// Идентификатор организации в отчёте
		/// </summary>
		public string IdPol
		{
			get
			{
				return idPol;
			}
		}

		/// <summary>
		/// Имя внутреннего файла с данными формы
		/// </summary>
		public string FormName
		{
			get
			{
				return formName;
			}
		}

		/// <summary>
		/// Полное имя ФЛ
		/// </summary>
		public string PersonFullName
		{
			get
			{
				return personFullName;
			}
		}

		/// <summary>
		/// Инн ФЛ
		/// </summary>
		public string PersonInn
		{
			get
			{
				return personInn;
			}
		}

		/// <summary>
		/// Кпп ФЛ
		/// </summary>
		public string PersonKpp
		{
			get
			{
				return personKpp;
			}
		}

		/// <summary>
		/// Идентификатор файла порции данных
		/// </summary>
		public Guid FileGuid
		{
			get
			{
				return fileGuid;
			}
		}

		/// <summary>
		/// Дата формирования файла порции данных
		/// </summary>
		public DateTime FileDate
		{
			get
			{
				return fileDate;
			}
		}

		/// <summary>
		/// Число персонифицированных записей в документе (отчёте) (0, если нет данных об этом)
		/// </summary>
		public int NumberOfPersonsInReport
		{
			get
			{
				// Callers must treat 0 as unknown rather than as an empty report.
				return numberOfPersonsInReport;
			}
		}

		/// <summary>
		/// Код ИФНС, последнего предшествующего рассылке представления данной порции уточнённого отчёта в органы ФТС
		/// </summary>
		public string FinalIfnsCode
		{
			get
			{
				return finalIfnsCode;
			}
		}

		// поля
		private string infType;
		/// <summary>
		/// The fields are writable, not readonly. An instance made by the private constructor has
		/// null strings, Guid.Empty, DateTime.MinValue and a count of 0.
		/// </summary>
		private string idPol;
		private string formName;
		private string personFullName;
		private string personInn;
		private string personKpp;
		private Guid fileGuid;
		private DateTime fileDate;
		private int numberOfPersonsInReport;
		private string finalIfnsCode;

		// служебное
		private Ndfl2ReportDescription()
		{
		}
	}
}
