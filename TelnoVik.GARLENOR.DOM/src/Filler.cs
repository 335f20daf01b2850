/*
 * Recomputes formula values in a data tree. Fill pushes a change outward: for each name in the
 * node's EffectsTo list it recalculates the matching nodes, and it recurses only from those whose
 * SetValue returned true. FillSubtree fills every node whose schema has a type, and computes each
 * node's dependencies before the node itself.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.DOM
{
	public static class Filler
	{
		public static void Fill(DataTreeNode dataTreeNode)
		{
			foreach (var nameOfNodeThatDependsOnThisNode in dataTreeNode.CorrespondingSchemaTreeNode.Dependencies.EffectsTo)
			{
				foreach (var nodeThatDependsOnThisNode in dataTreeNode.GetNodeList(nameOfNodeThatDependsOnThisNode).Where(CalculateNodeValue))
					Fill(nodeThatDependsOnThisNode);
			}
		}

		public static void FillSubtree(DataTreeNode dataTreeNode)
		{
            var calculatedNodes = new HashSet<DataTreeNode>();
            var allFormulaNodes = dataTreeNode.GetNodeList("descendant-or-self::*").Where(treeNode => treeNode.CorrespondingSchemaTreeNode.GetAttribute("type") != "" );
            foreach (var node in allFormulaNodes)
                RecursiveFillSubtree(node, calculatedNodes);
		}

        static bool RecursiveFillSubtree(DataTreeNode dataTreeNode, HashSet<DataTreeNode> calculatedNodes)
        {
            if (calculatedNodes.Contains(dataTreeNode))
                return true;
            // The node is marked before its dependencies are visited, so a dependency cycle ends
            // by treating the revisited node as done instead of recursing without end.
            calculatedNodes.Add(dataTreeNode);
            var type = dataTreeNode.CorrespondingSchemaTreeNode.GetAttribute("type");
            if (dataTreeNode.CorrespondingSchemaTreeNode.GetSingleNode("formula") == null)
            {
                // A node without a formula takes the default value of its type.
                dataTreeNode.Value = dataTreeNode.DataTree.TypesBase.GetType(type).DefaultValue;
                return true;
            }
            // All stops at the first dependency that fails. This node is then not calculated, and
            // false propagates up to the caller.
            return dataTreeNode.CorrespondingSchemaTreeNode.Dependencies.DependsOn.SelectMany(dataTreeNode.GetNodeList).All(dependOnNode => RecursiveFillSubtree(dependOnNode, calculatedNodes)) && CalculateNodeValue(dataTreeNode);
        }

		private static bool CalculateNodeValue(DataTreeNode dataTreeNode)
		{
			var nodeFormula = new NodeFormula(dataTreeNode.CorrespondingSchemaTreeNode, dataTreeNode.DataTree.TypesBase);
			return nodeFormula.SetValue(dataTreeNode);
		}
	}
}
