/*
 * Converts between DateTime values and dd.MM.yyyy text, pads day and month to two digits, and
 * validates text first against a digit pattern and then by real calendar parsing. Object2String
 * passes its output through Normalize. When AllowEmptyValue accepts the input, String2Object
 * returns an empty string rather than a DateTime.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class DateType : DataType
	{
		public DateType(SchemaTreeNode schemaTreeNode, TypesBase typesBase) : base(schemaTreeNode, true) {
			// This private format info (dot separator, dd.MM.yyyy short pattern) is shared by
			// formatting, parsing and validation, so all three read dates the same way whatever
			// the current culture.
			dateTimeFormatInfo = new DateTimeFormatInfo();
			dateTimeFormatInfo.DateSeparator = ".";
			dateTimeFormatInfo.ShortDatePattern = "dd.MM.yyyy";
		}

		public override string Object2String(object value)
		{
			// Formatted with the fixed dot-separated pattern, so the current culture plays no part.
			return Normalize(((DateTime)value).ToString("dd.MM.yyyy", dateTimeFormatInfo));
		}

		public override object String2Object(string value)
		{
			if(AllowEmptyValue(value))
				return "";
			return Convert.ToDateTime(value, dateTimeFormatInfo);
		}

		protected override string EmptylessNormalize(string value)
		{
			try
			{
				// Only three-part input is padded: "1.2.2020" becomes "01.02.2020", and the year
				// part is copied as is. Any other shape, or a non-numeric day or month
				// (FormatException), comes back unchanged.
				string[] parts = value.Split('.');
				
				if (parts.Length == 3)
					return string.Format("{0:00}.{1:00}.{2}", 
						int.Parse(parts[0]), int.Parse(parts[1]), parts[2]);
			}
			catch (FormatException)
			{
				return value;
			}

			return value;
		}

		protected override CheckResult EmptylessAllowValue(string value)
		{
			// The pattern demands exactly two, two and four digits, so "1.02.2020" fails here even
			// though EmptylessNormalize would pad it.
			Regex r = new Regex("^\\d{2}\\.\\d{2}\\.\\d{4}$"); 

			if (!r.IsMatch(value))
				return new CheckResult ("Значение даты " + value + " не соответствует формату (ДД.ММ.ГГГГ)", ErrorLevel.Error);

			try 
			{
				// The pattern alone accepts "31.02.2020"; this parse rejects days and months that
				// do not exist.
				Convert.ToDateTime(value, dateTimeFormatInfo);
				return new CheckResult();
			}
			catch (FormatException) 
			{	
				return new CheckResult ("Значение " + value + " не является корректным значением даты", ErrorLevel.Error);
			}
		}

		private readonly DateTimeFormatInfo dateTimeFormatInfo;
	}
}
