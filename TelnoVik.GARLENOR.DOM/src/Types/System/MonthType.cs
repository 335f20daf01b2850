/*
 * Accepts exactly two digits that form a month number from 01 to 12.
 */
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class MonthType : AtomType
	{
		public MonthType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		protected override CheckResult CheckValue(string value)
		{
			if (!MatchRegExp(value, "^\\d{2}$")) return new CheckResult("Значение месяца не соответствует формату", ErrorLevel.Error);
			// The format check guarantees that int.Parse succeeds. Values such as 00 and 13 pass
			// the format but fail here.
			if (int.Parse(value) < 1 || int.Parse(value) > 12) return new CheckResult("Значение должно быть корректным номером месяца", ErrorLevel.Error);
			return new CheckResult();
		}
	}
}
