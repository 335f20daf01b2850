using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Address node or address value, checked against the address reference tables by NewAddress.
	/// </summary>
	public class AddressType : BaseType
	{
		public AddressType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public override List<CheckResult> Check(DataTreeNode dataTreeNode)
		{
			return NewAddress.CheckAddressNode(dataTreeNode);
		}

		public override List<CheckResult> Check(string value)
		{
			return NewAddress.CheckAddressValue(value);
		}
	}
}
