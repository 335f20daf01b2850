/*
 * Tests whether a report tree holds only empty or zero values.
 */
namespace TelnoVik.GARLENOR.DOM
{
	using System.Linq;

	internal static class SpirtFormReport
	{
		public static bool EmptyReport(DataTreeNode показатели)
		{
			return показатели.SelectNodeList("*/*").All(EmptySection);
		}

		public static bool EmptySection(DataTreeNode раздел)
		{
			// The first child of each section is skipped. An empty child list counts as empty.
			return раздел.SelectNodeList("child::*[position() != 1]").All(EmptyNode);
		}

		private static bool EmptyNode(DataTreeNode показатель)
		{
			return показатель.Value == string.Empty || показатель.DecimalValue == 0;
		}
	}
}
