/*
 * Treats the formula result as a pass flag, so false adds the friendly description as an error on
 * the node.
 */
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class CheckFormula : CheckableFormula
	{
		public CheckFormula(SchemaTreeNode schemaTreeNode)
			: base(schemaTreeNode)
		{
		}

		protected override void InternalCheck(DataTreeNode dataTreeNode, object calculatedValue)
		{
			// A result that is not a bool throws on the cast, and CheckableFormula.Check records
			// that as an error.
			if(!(bool) calculatedValue)
				AddError(dataTreeNode, FormulaFriendlyDescription);
		}
	}
}
