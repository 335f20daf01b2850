/*
 * Builds a combined statistic tree from up to six form trees. FillStatisticDataTree first runs
 * FillStatisticDataTreeChecker, and on errors it returns them without building anything. Otherwise
 * it creates a fresh tree from the statistic schema and fills its leaves. Leaves under "Реквизиты"
 * come from the first present form. Leaves under "Показатели" pick their form from a digit in
 * their own name. Names are mapped to source node names through Resolver.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.DOM
{
	public class FillerStatistic
	{
		public FillerStatistic(Storage.Schema.Schema statisticSchema)
		{
			this.statisticSchema = statisticSchema;
		}

		public FillStatisticDataTreeResult FillStatisticDataTree(DataTree bookTree1, DataTree bookTree2, DataTree bookTree3, DataTree bookTree4, DataTree bookTree5, DataTree bookTree6)
		{
			var dataTreeList = new[] {bookTree1, bookTree2, bookTree3, bookTree4, bookTree5, bookTree6};

            var checker = new FillStatisticDataTreeChecker(dataTreeList);
            checker.Check();
		    // Fill reads this field, so it has to be assigned before the Fill call below.
		    formNumber = checker.FirstFormNumber;
            if(!checker.Succeeded)
                return new FillStatisticDataTreeResult(checker.Errors);
			return new FillStatisticDataTreeResult(Fill(dataTreeList));
		}

		private DataTree Fill(DataTree[] dataTreeList)
		{
			var statisticDataTree = CreateStatisticDataTree();

			var nameResolver = new Resolver();

			// Заполнение всех узлов группы "Реквизиты"
			foreach (var node in GetRequisitesVerticesIterator(statisticDataTree))
			{
				var nodeName = node.Name;
			    switch (nodeName)
			    {
			        case "Год_за_который_подается_форма":
			            node.Value = SetYear(dataTreeList[formNumber]);
			            break;
			        case "Номер_отчетного_периода":
			            node.Value = SetPeriodNumber(dataTreeList[formNumber]);
			            break;
			        default:
			            var bookkeepingName = nameResolver.Resolve(nodeName);

			            // An empty mapping leaves the leaf as it was created. A name missing from
			            // the dictionary makes Resolver throw, which aborts the fill.
			            if (bookkeepingName == "")
			                continue;
			            node.Value = GetValue(dataTreeList[formNumber], bookkeepingName);
			            break;
			    }
			}

			// Заполнение всех узлов группы "Показатели"
			foreach (var node in GetActivitiesVerticesIterator(statisticDataTree))
			{
				var nodeName = node.Name;
			    var formIndex = GetParentFormIndex(nodeName);
			    // Leaves tied to an absent form are blanked, and leaves with an empty mapping get
			    // "0". A leaf whose index falls outside 0–5 but has a mapping is left as it was
			    // created.
			    if (formIndex >= 0 && formIndex < 6 && dataTreeList[formIndex] == null)
			    {
			        node.Value = "";
			        continue;
			    }

			    var bookkeepingName = nameResolver.Resolve(nodeName);
			    if (bookkeepingName == "")
			        node.Value = "0";
			    else if (formIndex >= 0 && formIndex < 6)
			        node.Value = GetValue(dataTreeList[formIndex], bookkeepingName);
			}
			return statisticDataTree;
		}

        private static int GetParentFormIndex(string nodeName)
		{
			// The eighth character of the name is read as a one-based form number, so a '3' gives
			// index 2. Names shorter than eight characters give -1. A non-digit in that position
			// also gives -1, because TryParse leaves 0.
			if (nodeName.Length < 8)  return -1;
			int formIndex;
			int.TryParse(nodeName.Substring(7, 1), out formIndex);
		    return formIndex - 1;
		}

	    private static string GetValue(DataTree dataTree, string name)
		{
			var node = dataTree.RootNode.GetSingleNode("//" + name);
			// A source node that is missing or empty reads as "0".
			if(node != null && !string.IsNullOrEmpty(node.Value))
                return node.Value;
		    
            return "0";
		}

		private static List<DataTreeNode> GetRequisitesVerticesIterator(DataTree statisticDataTree)
		{
			return statisticDataTree.RootNode.GetSingleNode("//Реквизиты").SelectNodeList(allLeavesOfNode); // узлы, расположенные в группе Реквизиты
		}

		private static List<DataTreeNode> GetActivitiesVerticesIterator(DataTree statisticDataTree)
		{
			return statisticDataTree.RootNode.GetSingleNode("//Показатели").SelectNodeList(allLeavesOfNode); // узлы, расположенные в группе Показатели
		}

		private DataTree CreateStatisticDataTree()
		{
			var statisticDataTree = new DataTree(statisticSchema, null);
			statisticDataTree.CreateRootNode();
			statisticDataTree.RootNode.CreateSubtree("Реквизиты");
			statisticDataTree.RootNode.CreateSubtree("Показатели");
			return statisticDataTree;
		}

		private static string SetYear(DataTree sourceDataTree)
        {
            var nodeValue = sourceDataTree.RootNode.GetSingleNode("//Начало_отчетного_периода").Value;
			// Takes four characters from zero-based position 6 of the Начало_отчетного_периода
			// value; a value shorter than ten characters gives "".
			return nodeValue.Length < 10 ? "" : nodeValue.Substring(6, 4);
        }

		private static string SetPeriodNumber(DataTree sourceDataTree)
		{
            var nodeValue = sourceDataTree.RootNode.GetSingleNode("//Конец_отчетного_периода").Value;
            // Two characters from zero-based position 3 are parsed as a month and divided by 3
            // with integer division, so 06 gives 2, 12 gives 4 and 01 gives 0. Text that does not
            // parse gives "".
            var month = nodeValue.Length < 5 ? "" : nodeValue.Substring(3, 2);
			int periodNumber;
			return int.TryParse(month, out periodNumber) ? (periodNumber / 3).ToString() : "";
		}

		private readonly Storage.Schema.Schema statisticSchema;
	    private int formNumber;
		/// <summary>
		/// XPath that selects every descendant without children, which are the leaves under a group
		/// node.
		/// </summary>
		private const string allLeavesOfNode = "descendant::*[not (child::*)]";
	}
}
