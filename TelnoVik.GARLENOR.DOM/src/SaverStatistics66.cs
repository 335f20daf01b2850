/*
 * Writes a report as comma-separated text: a header and each requisite as a lexeme,value line,
 * then one line per row of each indicator group, and an empty line when the root is left.
 */
using System.Text;

namespace TelnoVik.GARLENOR.DOM
{
	public class SaverStatistics66 : Saver
	{
		protected override Step CreateWalk()
		{
			return new Step(".", null, AddEmptyLine)
				.AddChildStep(new Step("Реквизиты", SaveRequisites, null))
				.AddChildStep(new Step("Показатели", null, null)
				              .AddChildStep(new Step("*", null, null)
				                            .AddChildStep(new Step("*", SaveLine, null))));
		}

		private void AddEmptyLine(DataTreeNode treeNode)
		{
			fileStreamWriter.WriteLine();
		}

		private static string GetRequisite(DataTreeNode requisitesTreeNode, string requisiteName)
		{
			return requisitesTreeNode.GetSingleNode(requisiteName).Value;
		}
		
		private void SaveRequisites(DataTreeNode reqisitesTreeNode)
		{
			// The header is a slash followed by the values of the two named requisite nodes,
			// joined by a comma.
			fileStreamWriter.WriteLine(@"/{0},{1}", GetRequisite(reqisitesTreeNode, "Тип_актуализации"),
			                           GetRequisite(reqisitesTreeNode, "Код_кредитной_организации_по_ОКПО"));
			foreach (DataTreeNode child in reqisitesTreeNode.GetNodeList("*"))
			{
				// Looks up the "io" schema node. Children without it have an empty
				// lexeme, and a line that would be just "," is skipped.
				var ioTreeNode = child.CorrespondingSchemaTreeNode.GetSingleNode("io");
				var lexeme = ioTreeNode == null ? "" : ioTreeNode.GetAttribute("lexeme");
				string saveTextLine = lexeme + "," + child.Value;
				if (saveTextLine != ",")
					fileStreamWriter.WriteLine(saveTextLine);
			}
		}

		private void SaveLine(DataTreeNode lineTreeNode)
		{
			// The row line starts with the last four characters of the row node's name, and the
			// column count starts at 2, with each skipped column filled by ",0". E.g. cells in
			// columns 3 and 6 with values 10 and 4 give NNNN,10,0,0,4.
			var activities = new StringBuilder(GetLineNumber(lineTreeNode));
			int columnNumber = 2;
			foreach (DataTreeNode child in lineTreeNode.GetNodeList("*"))
			{
				Activity activity = new ActivityAllForms(child.Name, child.Value);
				string value = activity.Value;
				// An empty or empty-quoted cell drops the whole row, including cells already
				// collected.
				if (value == "" || value == "\"\"" || value == "''")
					return;
				while (++columnNumber < activity.ColumnNumber)
					activities.Append(",0");
				activities.Append("," + value);
			}
			fileStreamWriter.WriteLine(activities.ToString());
		}

		private static string GetLineNumber(DataTreeNode lineTreeNode)
		{
			var lineNode = lineTreeNode.Name;
			// A name shorter than four characters makes Substring throw.
			return lineNode.Substring(lineNode.Length - 4, 4);
		}
	}
}
