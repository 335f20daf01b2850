/*
 * Reads the КодУдЛичн and СерНом children of an identity document node and reports every problem
 * found, not just the first. When both are fine, it returns a single empty CheckResult.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Identity document node: a two-digit kind code (КодУдЛичн) and a filled series and number
	/// (СерНом).
	/// </summary>
	public class IdentityCardType : BaseType
	{
		public IdentityCardType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public override List<CheckResult> Check(DataTreeNode dataTreeNode)
		{
			var results = new List<CheckResult>();
			var code = GetValueIfExists(dataTreeNode, "КодУдЛичн");
			// A missing child reads as an empty string, which also fails the two-digit pattern.
			if (!MatchRegExp(code, "^\\d{2}$"))
				results.Add(new CheckResult("Код вида документа, удостоверяющего личность, не соответствует формату (2 цифры)", code, ErrorLevel.Error));
			if (GetValueIfExists(dataTreeNode, "СерНом") == string.Empty)
				results.Add(new CheckResult("Не заполнены серия и номер документа, удостоверяющего личность", ErrorLevel.Error));
			return results.Count == 0 ? CheckResults(new CheckResult()) : results;
		}
	}
}
