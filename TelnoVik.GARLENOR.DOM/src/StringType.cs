/*
 * Free text with an optional maximum length taken from the schema's length attribute, where -1
 * means unlimited. Non-empty values are normalized by upper-casing them with the current culture.
 */
using System;

using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class StringType : DataType
	{
		public StringType(SchemaTreeNode schemaTreeNode, TypesBase typesBase) : base(schemaTreeNode, false)
		{
			string length = schemaTreeNode.GetAttribute("length");
			// A non-numeric length attribute makes Convert.ToInt32 throw from the constructor.
			if (length != "")
				maxLength = Convert.ToInt32(length);
			else
				maxLength = -1;
		}

		public override string Object2String(object value)
		{
			return value.ToString();
		}

		public override object String2Object(string value)
		{
			if(value == "" && CanBeEmpty)
				return "";
			return value;
		}

		protected override string EmptylessNormalize(string value)
		{
			return value.ToUpper();
		}

		protected override CheckResult EmptylessAllowValue(string value)
		{
			// Length is counted in UTF-16 characters of the value as given.
			if(maxLength >= 0 && value.Length > maxLength)
				return new CheckResult("Превышена допустимая длина " + maxLength.ToString() + ".", value, ErrorLevel);
			return new CheckResult();
		}

		private readonly int maxLength;
	}
}
