/*
 * Accepts an individual's taxpayer number only when it is exactly twelve digits. Any other value,
 * including an empty string, gives an Error-level result that names the value.
 */
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class InnflType : AtomType
	{
		public InnflType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public InnflType(TypeDescription typeDescription) : base(typeDescription)
		{
		}

		protected override CheckResult CheckValue(string value)
		{
			if (!MatchRegExp(value, "^\\d{12}$")) return new CheckResult("ИНН физического лица " + value + " не соответствует формату (12 цифр)", ErrorLevel.Error);
			return new CheckResult();
		}
	}
}
