using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Type of the nodes with no type of their own: any value is accepted, and subclasses add the
	/// checks of a section to the results of base.Check.
	/// </summary>
	public class DefaultType : BaseType
	{
		public DefaultType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}
	}
}
