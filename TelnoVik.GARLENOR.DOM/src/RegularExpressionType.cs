/*
 * Validates text against a regular expression from the schema's regular_expression attribute, with
 * an optional maximum length; conversion passes text through unchanged. The constructor throws
 * InvalidOperationException when the pattern attribute is empty.
 */
using System;
using System.Text.RegularExpressions;

using TelnoVik.GARLENOR.DOM.Helpers;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class RegularExpressionType : DataType
	{
		public RegularExpressionType(SchemaTreeNode schemaTreeNode, TypesBase typesBase)
			: base(schemaTreeNode, false)
		{
			string regularExpression = schemaTreeNode.GetAttribute("regular_expression");
			if (regularExpression.Length == 0)
				throw new InvalidOperationException("У узла type отсутствует обязательный атрибут regular_expression");
			// The pattern is used as given, without added anchors, so any matching substring
			// passes unless the pattern itself uses ^ and $.
			regex = new Regex(regularExpression);

			// -1 means no length limit.
			length = -1;
			String lengthAttr = schemaTreeNode.GetAttribute("length");
			if (lengthAttr.Length > 0)
				length = Convert.ToInt32(lengthAttr);

			schemaTreeNode.GetAttribute("description");
		}

		public override string Object2String(object value)
		{
			return value.Return(v => v.ToString());
		}

		public override object String2Object(string value)
		{
			return value == "" && CanBeEmpty ? "" : value;
		}

		protected override CheckResult EmptylessAllowValue(string value)
		{
			// Length is checked before the pattern, so an over-long value reports length even if
			// it also breaks the format.
			if (length >= 0 && value.Length > length)
				return new CheckResult("Превышена допустимая длина " + length.ToString() + ".", value, ErrorLevel);
			return regex.Match(value).Success ? new CheckResult() : (new CheckResult("Нарушен формат.", value, ErrorLevel));
		}

		private readonly Regex regex;
		private readonly int length;
	}
}
