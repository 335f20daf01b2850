/*
 * Fills a data tree from packed string values. Where a node's schema has an io element with a
 * lexeme attribute, that node's value is cut into parts, and the leaves beneath it take the parts
 * in depth-first order. RecursiveSplit carries the current SplittedData down the tree, and a
 * deeper lexeme node starts its own for its subtree. Missing schema children are created before
 * the walk descends, so they also get parts.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    public static class Splitter
    {
        public static void Split(DataTreeNode dataTreeNode)
        {
            RecursiveSplit(dataTreeNode, null);
        }

        static void RecursiveSplit(DataTreeNode dataTreeNode, SplittedData splittedData)
        {
            var schemaTreeNode = dataTreeNode.CorrespondingSchemaTreeNode;
            if(HasLexeme(schemaTreeNode))
                splittedData = new SplittedData(dataTreeNode);
            if(splittedData != null)
            {
                // These are created first so the recursion below visits them and each expected
                // leaf takes a part.
                var nodesToCreate = schemaTreeNode.GetNodeList("node")
                    .Where(n => n.Category != Category.Semantics
                                && dataTreeNode.GetSingleNode(n.GetAttribute("name")) == null
                                && dataTreeNode.GetPresenceState(n) != PresenceState.Redundant
                                && !HasLexeme(n));
                foreach(var schemaNode in nodesToCreate)
                    dataTreeNode.CreateChildNode(schemaNode);
                // A lexeme node keeps its packed value; only plain leaves consume a part.
                if(schemaTreeNode.Category != Category.Semantics
                   && dataTreeNode.GetNodeList("*").Count == 0
                   && !HasLexeme(schemaTreeNode))
                    splittedData.SetNextValue(dataTreeNode);
            }
            foreach(var child in dataTreeNode.GetNodeList("*"))
                RecursiveSplit(child, splittedData);
        }

        static bool HasLexeme(SchemaTreeNode schemaTreeNode)
        {
            return schemaTreeNode.GetSingleNode("io[@lexeme]") != null;
        }

        class SplittedData
        {
            public SplittedData(DataTreeNode dataTreeNode)
            {
                var splitFormula = dataTreeNode.CorrespondingSchemaTreeNode.SplitFormula;
                if(splitFormula == null)
                {
                    // Fields are either quoted, with the quotes dropped and inner commas kept, or
                    // unquoted. \G keeps the matches contiguous. For a,"b,c",d the parts begin a,
                    // b,c, d.
                    var regex = new Regex(@"\G((\""(?<data>[^\""]*)\"")|(?<data>[^\"",]*))(?:,|$)");
                    splittedData = regex.Matches(dataTreeNode.Value)
                        .Cast<Match>()
                        .Select(m => m.Groups["data"].Value)
                        .ToArray();
                }
                else
                {
                    splittedData = splitFormula.CalculateValues(dataTreeNode) ?? new string[0];
                    for(int i = 0;i < splittedData.Length;i++)
                    {
                        string data = splittedData[i];
                        // Strips one pair of surrounding quotes, so "12" becomes 12.
                        if(data.Length > 1 && data[0] == '\"' && data[data.Length - 1] == '\"')
                            splittedData[i] = data.Substring(1, data.Length - 2);
                    }
                }
                currentIndex = 0;
            }

            public void SetNextValue(DataTreeNode dataTreeNode)
            {
                // On a shortage the index still advances, so every later leaf in the subtree also
                // gets this error.
                if(currentIndex >= splittedData.Length)
                {
                    dataTreeNode.Value = "";
                    dataTreeNode.AddError("Не удалось получить значение показателя: строка со значениями содержит недостаточное число частей", ErrorLevel.Error);
                }
                else
                    dataTreeNode.Value = splittedData[currentIndex];
                currentIndex++;
            }

            private readonly string[] splittedData;
            private int currentIndex;
        }
    }
}
