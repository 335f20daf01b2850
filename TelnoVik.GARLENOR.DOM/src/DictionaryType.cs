/*
 * Represents values that must be keys of a database lookup table named by schema attributes. Text
 * converts to a decimal with a dot separator, and validation asks TableCache whether the key is
 * present. The constructor throws when any of name, table_name or key_field_name is empty.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class DictionaryType : DataType
	{
		public DictionaryType(SchemaTreeNode schemaTreeNode, TypesBase typesBase) : base(schemaTreeNode, false) {
			dictionaryName = schemaTreeNode.GetAttribute("name");
			if (dictionaryName.Length == 0)
				throw new Exception("Отсутствует обязательный атрибут name");

			tableName = schemaTreeNode.GetAttribute("table_name");
			if (tableName.Length == 0)
				throw new Exception("Отсутствует обязательный атрибут table_name");

			keyFieldName = schemaTreeNode.GetAttribute("key_field_name");
			if (keyFieldName.Length == 0)
				throw new Exception("Отсутствует обязательный атрибут key_field_name");
		}

		public override string Object2String(object value)
		{
			return value.ToString();
		}

		public override object String2Object(string value)
		{
			// A fixed dot separator makes "12.5" parse the same under any culture. A failed parse
			// raises TypeMismatchException instead of returning a value.
			NumberFormatInfo nf = new NumberFormatInfo {NumberDecimalSeparator = "."};

			decimal result;
			if (!decimal.TryParse(value, NumberStyles.Number, nf, out result))
				throw new TypeMismatchException("Строка '" + value + "' не преобразовалась в число");

			return result;
		}

		protected override CheckResult EmptylessAllowValue(string value)
		{
			try
			{
				// The raw text, not the parsed decimal, is looked up in column keyFieldName of
				// table tableName.
				if (TableCache.CheckValuePresence(tableName, keyFieldName, value))
					return new CheckResult();
				return new CheckResult("Значение не было найдено в справочнике '" + dictionaryName + "'.", value, ErrorLevel);
			}
			catch(SqlException)
			{
				// A SqlException counts as success, so an unreachable database does not flag every
				// dictionary value as missing.
				return new CheckResult();
			}
		}

		/// <summary>
		/// Used only in the not-found message.
		/// </summary>
		private readonly string dictionaryName;
		private readonly string tableName;
		private readonly string keyFieldName;
	}
}
