/*
 * A Formula whose result is cast to a string array. A failure gives null, and any other result
 * type throws InvalidCastException.
 */
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class SplitFormula : Formula
	{
		public SplitFormula(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public string[] CalculateValues(DataTreeNode dataTreeNode)
		{
			return (string[])Calculate(dataTreeNode);
		}
	}
}
