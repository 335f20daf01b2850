using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.DOM
{
	/// <summary>
	/// Calculator of the all-forms schemas; the form rules are its public methods and those of its
	/// subclasses.
	/// </summary>
	public class CalculatorAllforms : Calculator
	{
		/// <summary>
		/// The node's value, or null when there is no such node.
		/// </summary>
		[XPath]
		protected string FindValue(string xPath)
		{
			return ContextTreeNode.GetSingleNode(xPath).Return(n => n.Value);
		}

		/// <summary>
		/// True when the document is filed by a separate unit (codes 220 and 221), whose KPP and
		/// address are used then.
		/// </summary>
		protected bool ДокПредстКППОП()
		{
			var code = GetValueIfExists("//Документ_представляется");
			return code == "220" || code == "221";
		}

		/// <summary>
		/// "первичный", or "корректирующий" with the correction number.
		/// </summary>
		protected string GetDocumentSign()
		{
			switch (GetValueIfExists("//Признак_вида_документа"))
			{
				case "1":
					return "первичный";
				case "3":
					var correctionNumber = GetValueIfExists("//Номер_корректировки");
					return "корректирующий; номер корректировки: " + (correctionNumber != "" ? correctionNumber : "реквизит не заполнен");
				default:
					return "реквизит не задан";
			}
		}

		/// <summary>
		/// The period number must fit the period sign (see PeriodOtch).
		/// </summary>
		protected virtual bool IsPeriodCorrect(string prizPeriodOtch, string numPeriodOtch)
		{
			return new PeriodOtch(prizPeriodOtch, numPeriodOtch).Check();
		}

		/// <summary>
		/// E.g. "квартал 03, год 2014"; an unknown sign gives "период не задан".
		/// </summary>
		protected virtual string GetAccountPeriodDescription()
		{
			var year = GetValueIfExists("//Год_периода_отчетности");
			if (year == "")
				year = "реквизит не заполнен";
			var number = GetValueIfExists("//Номер_периода_отчетности");
			if (number == "")
				number = "реквизит не заполнен";
			switch (GetValueIfExists("//Признак_периода_отчетности"))
			{
				case "0":
					return "год " + year;
				case "1":
					return "месяц " + number + ", год " + year;
				case "3":
					return "квартал " + number + ", год " + year;
				case "6":
					return "полугодие " + year + " года";
				case "9":
					return "9 месяцев " + year + " года";
				default:
					return "период не задан";
			}
		}

		protected virtual string GetAccountDescription()
		{
			return "период отчетности: " + GetAccountPeriodDescription();
		}
	}
}
