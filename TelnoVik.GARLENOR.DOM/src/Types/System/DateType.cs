/*
 * Accepts only dd.MM.yyyy dates that exist in the calendar. It tests the shape first and the date
 * second, so each failure gets its own message.
 */
using System.Globalization;
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Date written as dd.MM.yyyy, e.g. "05.03.2021"; impossible dates such as 31.02.2021 fail.
	/// </summary>
	public class DateType : AtomType
	{
		public DateType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public DateType(TypeDescription typeDescription) : base(typeDescription)
		{
		}

		protected override CheckResult CheckValue(string value)
		{
			global::System.DateTime date;
			// Rejects null and one-digit parts such as "5.3.2021" before any parsing.
			if (!MatchRegExp(value, "^\\d{2}\\.\\d{2}\\.\\d{4}$"))
				return new CheckResult("Значение даты " + value + " не соответствует формату (ДД.ММ.ГГГГ)", ErrorLevel.Error);
			// An exact parse with the invariant culture catches values of the right shape that are
			// not dates, such as "31.02.2021" or "00.13.2021".
			if (!global::System.DateTime.TryParseExact(value, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				return new CheckResult("Значение " + value + " не является корректным значением даты", ErrorLevel.Error);
			return new CheckResult();
		}
	}
}
