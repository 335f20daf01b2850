/*
 * Immutable record of a Ndfl2_2006 report's header values: form name, InfType, INN, KPP, IdPol,
 * file id and date, number of persons in the report and FinalIfnsCode. The public constructor sets
 * every value once, and getters read them.
 */
using System;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Report
{
	/// <summary>
	/// Marked Deserializable. The private parameterless constructor below creates an empty instance
	/// with null strings, a zero count and DateTime.MinValue, which only code that writes private
	/// fields can fill.
	/// </summary>
	[Deserializable]
	public class Ndfl2_2006ReportDescription
	{
		public Ndfl2_2006ReportDescription(string formName, string infType, string inn, string kpp, string idPol, string fileId, DateTime fileDate, int numberOfPersonsInReport, string finalIfnsCode)
		{
			this.formName = formName;
			this.infType = infType;
			this.inn = inn;
			this.kpp = kpp;
			this.idPol = idPol;
			this.fileId = fileId;
			this.fileDate = fileDate;
			this.numberOfPersonsInReport = numberOfPersonsInReport;
			this.finalIfnsCode = finalIfnsCode;
		}

		private Ndfl2_2006ReportDescription()
		{
		}

		public string FormName { get { return formName; } }
		public string InfType { get { return infType; } }
		public string Inn { get { return inn; } }
		public string Kpp { get { return kpp; } }
		public string IdPol { get { return idPol; } }
		public string FileId { get { return fileId; } }
		public DateTime FileDate { get { return fileDate; } }
		public int NumberOfPersonsInReport { get { return numberOfPersonsInReport; } }
		public string FinalIfnsCode { get { return finalIfnsCode; } }

		private string formName;
		private string infType;
		private string inn;
		private string kpp;
		private string idPol;
		private string fileId;
		private DateTime fileDate;
		private int numberOfPersonsInReport;
		private string finalIfnsCode;
	}
}
