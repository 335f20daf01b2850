/*
 * A Formula whose result is cast to string, so a failed evaluation gives null and a non-string
 * result throws InvalidCastException.
 */
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class SavingLexemeFormula : Formula
	{
		public SavingLexemeFormula(SchemaTreeNode schemaTreeNode)
			: base(schemaTreeNode)
		{	
		}

		public string CalculateLexeme(DataTreeNode dataTreeNode)
		{
			return (string)Calculate(dataTreeNode);
		}
	}
}
