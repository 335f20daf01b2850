/*
 * Checks string values against a maximum length read either from a schema tree node or from a
 * fast-checker type description.
 */
namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class StringType : AtomType
	{
		private readonly int maxLength;

		public StringType(TelnoVik.GARLENOR.DOM.Storage.Schema.SchemaTreeNode schemaTreeNode)
			: base(schemaTreeNode)
		{
			maxLength = schemaTreeNode.MaxLength;
		}

		public StringType(TelnoVik.GARLENOR.DOM.FastChecker.TypeDescription typeDescription)
			: base(typeDescription)
		{
			maxLength = typeDescription.MaxLength;
		}

		protected override CheckResult CheckValue(string value)
		{
			// A value exactly maxLength long passes; one character more returns an error-level
			// result giving both lengths.
			if (value.Length > maxLength)
				return new CheckResult(string.Format("Длина значения ({0}) превышает максимально допустимую ({1})", value.Length, maxLength), value, ErrorLevel.Error);
			return new CheckResult();
		}
	}
}
