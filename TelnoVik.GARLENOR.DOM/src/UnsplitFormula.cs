/*
 * Evaluates a formula to a composite format string and fills it with split values; for example,
 * "{0}-{1}" with ["12","34"] gives "12-34".
 */
using System.Linq;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class UnsplitFormula : Formula
	{
		public UnsplitFormula(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public string CalculateValue(DataTreeNode dataTreeNode, string[] splittedValues)
		{
			string formatString = (string)Calculate(dataTreeNode);
			return string.Format(formatString, splittedValues.Cast<object>().ToArray());
		}
	}
}
