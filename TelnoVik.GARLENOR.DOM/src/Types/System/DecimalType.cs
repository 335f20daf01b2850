/*
 * Checks that a value is a plain dot-separated number and that its integral and fractional digit
 * counts fit the lengths taken from the schema node or the type description. When the schema gives
 * no default value, the default is "0".
 */
using System.Globalization;
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Number with a dot as separator, e.g. "1500.25"; the integral and fractional parts may not
	/// be longer than the schema allows (a length of 0 sets no limit).
	/// </summary>
	public class DecimalType : AtomType
	{
		private readonly int integralPartLength;
		private readonly int fractionalPartLength;

		public DecimalType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
			integralPartLength = schemaTreeNode.IntegralPartLength;
			fractionalPartLength = schemaTreeNode.FractionalPartLength;
		}

		public DecimalType(TypeDescription typeDescription) : base(typeDescription)
		{
			integralPartLength = typeDescription.IntegralPartLength;
			fractionalPartLength = typeDescription.FractionalPartLength;
		}

		protected override string TypeDefaultValue
		{
			get { return "0"; }
		}

		protected override CheckResult CheckValue(string value)
		{
			decimal result;
			// The pattern allows an optional leading minus and an optional fraction. It allows no
			// plus sign, exponent, spaces or group separators, and TryParse also rejects values
			// too large for decimal.
			if (!MatchRegExp(value, "^-?\\d+(\\.\\d+)?$") || !decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result))
				return new CheckResult("Значение не является числом", value, ErrorLevel.Error);
			// The sign is removed so it is not counted as a digit: "-1500.25" gives the parts
			// "1500" and "25".
			var parts = value.TrimStart('-').Split('.');
			// With integralPartLength 4, "12345.1" fails and "1234.1" passes, and a length of 0
			// turns this test off.
			if (integralPartLength > 0 && parts[0].Length > integralPartLength)
				return new CheckResult(string.Format("Целая часть числа длиннее {0} знаков", integralPartLength), value, ErrorLevel.Error);
			// A fractionalPartLength of 0 does not turn this test off: any fraction, even "1.0",
			// then fails. With a length of 2, "1.25" passes and "1.255" fails.
			if (parts.Length > 1 && parts[1].Length > fractionalPartLength)
				return new CheckResult(string.Format("Дробная часть числа длиннее {0} знаков", fractionalPartLength), value, ErrorLevel.Error);
			return new CheckResult();
		}
	}
}
