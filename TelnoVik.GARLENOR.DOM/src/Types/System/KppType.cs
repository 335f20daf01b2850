/*
 * Validates a nine-character code made of four digits, two hexadecimal characters in either case,
 * then three digits. So 7701AB001 passes while 770101 fails, and every failure is Error-level.
 */
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class KppType : AtomType
	{
		public KppType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public KppType(TypeDescription typeDescription) : base(typeDescription)
		{
		}

		protected override CheckResult CheckValue(string value)
		{
			if (MatchRegExp(value, "^\\d{4}[0-9A-Fa-f]{2}\\d{3}$")) return new CheckResult();
			return new CheckResult("КПП юридического лица " + value + " не соответствует формату (9 цифр)", ErrorLevel.Error);
		}
	}
}
