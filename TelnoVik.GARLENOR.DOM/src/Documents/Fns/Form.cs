using System;

namespace TelnoVik.GARLENOR.DOM.Documents.Fns
{
	/// <summary>
	/// Представляет форму документа.
	/// </summary>
	public class Form
	{
		/// <summary>
		/// Stores the form code, name, document kind flag and reporting period as given; the period
		/// bounds are not checked against each other.
		/// </summary>
		public Form(string knd, string name, string prizVidDoc, DateTime reportingPeriodBegin, DateTime reportingPeriodEnd)
		{
			Knd = knd;
			Name = name;
			PrizVidDoc = prizVidDoc;
			ReportingPeriodBegin = reportingPeriodBegin;
			ReportingPeriodEnd = reportingPeriodEnd;
		}

		/// <summary>
		/// Код формы документа (КНД).
		/// </summary>
		public string Knd { get; }

		/// <summary>
		/// Название формы документа.
		/// </summary>
		public string Name { get; }
		
		/// <summary>
		/// Признак вида документа.
		/// </summary>
		public string PrizVidDoc { get; }
		
		/// <summary>
		/// Начало отчетного периода.
		/// </summary>
		public DateTime ReportingPeriodBegin { get; }

		/// <summary>
		/// Окончание отчетного периода.
		/// </summary>
		public DateTime ReportingPeriodEnd { get; }
	}
}
