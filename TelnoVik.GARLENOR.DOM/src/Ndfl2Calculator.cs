/*
 * Recalculates every Ставка9/13/15/30/35 node at or below the given root with
 * Ndfl2MainNodeCalculator, flattening the returned strings into one array.
 */
using System.Linq;

namespace TelnoVik.GARLENOR.DOM
{
    public static class Ndfl2Calculator
    {
        private const string XPath = "descendant-or-self::Ставка9 | descendant-or-self::Ставка13"
                                     + " | descendant-or-self::Ставка15 | descendant-or-self::Ставка30"
                                     + " | descendant-or-self::Ставка35";

        public static string[] RecalculateDescendants(DataTreeNode rootNode)
        {
            return
                rootNode.GetNodeList(XPath)
                        .SelectMany(treeNode => new Ndfl2MainNodeCalculator(treeNode).RecalculateDescendants())
                        .ToArray();
        }
    }
}
