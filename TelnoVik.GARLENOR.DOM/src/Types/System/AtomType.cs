using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Type of a single value: an empty value passes only where the schema allows it, any other
	/// value goes to CheckValue.
	/// </summary>
	public abstract class AtomType : BaseType
	{
		protected AtomType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		protected AtomType(TypeDescription typeDescription) : base(typeDescription)
		{
		}

		public override List<CheckResult> Check(string value)
		{
			if (string.IsNullOrEmpty(value))
				return CheckResults(CanBeEmpty ? new CheckResult() : new CheckResult("Значение не может быть пустым", ErrorLevel.Error));
			return CheckResults(CheckValue(value));
		}

		protected abstract CheckResult CheckValue(string value);
	}
}
