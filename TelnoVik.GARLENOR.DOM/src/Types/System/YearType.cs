/*
 * Validates a year given as text: four digits, no later than the current year.
 */
namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class YearType : AtomType
	{
		public YearType(TelnoVik.GARLENOR.DOM.Storage.Schema.SchemaTreeNode schemaTreeNode)
			: base(schemaTreeNode)
		{
		}

		public YearType(TelnoVik.GARLENOR.DOM.FastChecker.TypeDescription typeDescription)
			: base(typeDescription)
		{
		}

		protected override CheckResult CheckValue(string value)
		{
			// The pattern allows only four digits, so int.Parse below cannot fail; '0000' passes
			// both checks.
			if (!MatchRegExp(value, "^\\d{4}$"))
				return new CheckResult("Значение года не соответствует формату (4 цифры)", ErrorLevel.Error);
			// Compared with the year from the local clock, so the current year itself passes.
			if (int.Parse(value) > global::System.DateTime.Now.Year)
				return new CheckResult("Год должен быть не больше текущего", ErrorLevel.Error);
			return new CheckResult();
		}
	}
}
