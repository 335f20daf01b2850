/*
 * Handles decimal numbers whose schema sets maximum digit counts for the integral and fractional
 * parts. Text must be an optional minus, digits, and an optional fraction after a dot or comma; a
 * comma is replaced by a dot before parsing with a dot-separator format. Normalize rounds half up
 * to fractionalLength places. NormalizeNumber uses that rounding to build text padded with zeros
 * to exactly that many places, when the result fits the limits. Distance reports how far a value
 * lies from its rounded form.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class NumberType : DataType
	{
		/// <summary>
		/// Result of matching reNumber; the sign group is not kept, so digit counts exclude the
		/// minus.
		/// </summary>
		private class ParsedNumber
		{
			public ParsedNumber()
			{
				Success = false;
			}

			public ParsedNumber(string integralPart, string fractionalPart)
			{
				Success = true;
				IntegralPart = integralPart;
				FractionalPart = fractionalPart;
			}

			public bool Success { get; private set; }
			public string IntegralPart { get; private set; }
			public string FractionalPart { get; private set; }
		}

		public NumberType(SchemaTreeNode schemaTreeNode, TypesBase typesBase)
			: base(schemaTreeNode, true)
		{
			// The separator is set on the shared static format info each time an instance is
			// constructed.
			numberFormatInfo.NumberDecimalSeparator = ".";
			// A missing attribute leaves a limit at 0. Because reNumber needs at least one
			// integral digit, every well-formed value then exceeds the integral limit in
			// EmptylessAllowValue.
			integralLength = 0;
			String ilstr = schemaTreeNode.GetAttribute("integral_length");
			if (ilstr.Length > 0)
				integralLength = Convert.ToInt32(ilstr);
			fractionalLength = 0;
			String flstr = schemaTreeNode.GetAttribute("fractional_length");
			if (flstr.Length > 0)
				fractionalLength = Convert.ToInt32(flstr);
		}

		public override string DefaultValue
		{
			get { return Normalize("0"); }
		}

		public override string Object2String(object value)
		{
			return Normalize(Convert.ToString(value, numberFormatInfo));
		}

		public override object String2Object(string value)
		{
			try
			{
				// Empty text maps to zero here, not to an empty value.
				if (value == "")
					return decimal.Zero;
				ParsedNumber n = ParseNumberString(value);
				// The regex rejects forms Convert.ToDecimal would accept, such as leading spaces
				// or a plus sign. Every failure here is rethrown as TypeMismatchException.
				if (!n.Success) throw new Exception("");
				return Convert.ToDecimal(value.Replace(',', '.'), numberFormatInfo);
			}
			catch (Exception)
			{
				throw new TypeMismatchException("Строка '" + value + "' не преобразовалась в число");
			}
		}

		protected override string EmptylessNormalize(string value)
		{
			ParsedNumber n = ParseNumberString(value);
			if (!n.Success) return value;
			// The comma becomes a dot because NormalizeNumber parses with the dot-separator
			// format.
			return NormalizeNumber(value.Replace(',', '.'));
		}

		protected override CheckResult EmptylessAllowValue(string value)
		{
			ParsedNumber n = ParseNumberString(value);
			if (!n.Success)
				return new CheckResult("Нарушен формат числа.", value, ErrorLevel);
			// Leading zeros count: "007" has an integral length of 3.
			if (n.IntegralPart.Length > integralLength)
				return new CheckResult("Превышена допустимая длина " + integralLength.ToString() + " в целой части числа.", value, ErrorLevel);
			if (n.FractionalPart.Length > fractionalLength)
				return new CheckResult("Превышена допустимая длина " + fractionalLength.ToString() + " в дробной части числа.", value, ErrorLevel);
			return new CheckResult();
		}

		internal protected override decimal Distance(object obj)
		{
			decimal number = ((decimal)obj);
			// With fractionalLength 2, 1.234 rounds to 1.23, giving a distance of 0.004.
			return Math.Abs(number - Normalize(number));
		}

		private ParsedNumber ParseNumberString(string value)
		{
			Match match = reNumber.Match(value);
			if (!match.Success)
				return new ParsedNumber();
			return new ParsedNumber(match.Groups[2].Value, match.Groups[3].Value);
		}

		private static readonly NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
		private static readonly Regex reNumber = new Regex(@"^(-)?(\d+)(?:[\.,](\d+))?$");

		public string NormalizeNumber(string value)
		{
			// With integralLength 5 and fractionalLength 2, "3.456" rounds to 3.46 and gives
			// "3.46", and "3" gives "3" and then "3.00". If the rounded value exceeds either
			// limit, the input text is returned unchanged.
			decimal normalizedDecimal = Convert.ToDecimal(value, NumberType.numberFormatInfo);
			string normalizedString = Convert.ToString(Normalize(normalizedDecimal), NumberType.numberFormatInfo);

			ParsedNumber parsedNumber = ParseNumberString(normalizedString);
			if (parsedNumber.Success && parsedNumber.IntegralPart.Length <= integralLength && parsedNumber.FractionalPart.Length <= fractionalLength)
			{
				if (this.fractionalLength > 0)
				{
					if (parsedNumber.FractionalPart.Length == 0)
						normalizedString += ".";

					normalizedString += new string('0', this.fractionalLength - parsedNumber.FractionalPart.Length);
				}
				return normalizedString;
			}
			return value;
		}

		private decimal Normalize(decimal number)
		{
			// Scales by ten per fractional place, floors, adds one when the remainder is at least
			// 0.5, then scales back. With 2 places, 1.235 becomes 123.5, then 124, then 1.24.
			// -1.235 becomes -123.5, floors to -124 with remainder 0.5, and ends at -1.23, so
			// halves round toward positive infinity.
			for (int i = 0; i < fractionalLength; i++)
				number = number * 10;
			decimal dec = decimal.Floor(number);
			decimal rest = number - dec;

			if (rest >= 0.5m)
				dec++;

			number = dec;
			for (int i = 0; i < fractionalLength; i++)
				number = number / 10;
			return number;
		}

		readonly int fractionalLength;
		readonly int integralLength;
	}
}
