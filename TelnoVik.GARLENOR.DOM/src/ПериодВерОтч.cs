/*
 * Accepts a date, a comma and an optional second date, each in dd.mm.yyyy digit layout. Only the
 * digit layout is checked, not whether the dates exist, and this override does not call the base
 * plain-text checks.
 */
using System.Text.RegularExpressions;

using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class ПериодВерОтч : PlainTextType
	{
		public ПериодВерОтч(SchemaTreeNode schemaTreeNode, TypesBase typesBase)
			: base(schemaTreeNode)
		{
		}

		protected override CheckResult EmptylessAllowValue(string value)
		{
			// "01.01.2020," and "01.01.2020,31.12.2020" pass; "01.01.2020" without the trailing
			// comma fails.
			return new Regex(@"^\d{2}\.\d{2}\.\d{4},(\d{2}\.\d{2}\.\d{4})?$").IsMatch(value) ? CheckResult.Success : new CheckResult("Нарушен формат. Ожидается значение вида 'дд.мм.гггг,' или 'дд.мм.гггг,дд.мм.гггг'", ErrorLevel.Error);
		}
	}
}
