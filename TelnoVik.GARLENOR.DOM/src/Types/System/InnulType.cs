/*
 * Accepts a legal entity's taxpayer number only when it is exactly ten digits. Any other length or
 * any non-digit character gives an Error-level result that names the value.
 */
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class InnulType : AtomType
	{
		public InnulType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public InnulType(TypeDescription typeDescription) : base(typeDescription)
		{
		}

		protected override CheckResult CheckValue(string value)
		{
			if (!MatchRegExp(value, "^\\d{10}$")) return new CheckResult("ИНН юридического лица " + value + " не соответствует формату (10 цифр)", ErrorLevel.Error);
			return new CheckResult();
		}
	}
}
