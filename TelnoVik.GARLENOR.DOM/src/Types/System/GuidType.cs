/*
 * Checks only the textual shape of a GUID: 32 hex digits of either case in 8-4-4-4-12 groups,
 * without braces.
 */
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Identifier written as 8-4-4-4-12 hex digits, e.g. 3F2504E0-4F89-11D3-9A0C-0305E82C3301.
	/// </summary>
	public class GuidType : AtomType
	{
		public GuidType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public GuidType(TypeDescription typeDescription) : base(typeDescription)
		{
		}

		protected override CheckResult CheckValue(string value)
		{
			// Null fails the match, so a missing value gets the same format error.
			if (!MatchRegExp(value, "^[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}$"))
				return new CheckResult("Значение GUID не соответствует формату", value, ErrorLevel.Error);
			return new CheckResult();
		}
	}
}
