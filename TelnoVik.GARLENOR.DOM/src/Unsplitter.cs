/*
 * Reverses Splitter by packing the leaf values under each lexeme node back into that node's value.
 * Leaves inside a lexeme subtree append their value wrapped in their type's Quote. After its
 * children are walked, the lexeme node joins the list with commas or through its UnsplitFormula. A
 * nested lexeme node starts its own list, so its leaves do not reach the outer value.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    public static class Unsplitter
    {
        public static void Unsplit(DataTreeNode dataTreeNode)
        {
            RecursiveUnsplit(dataTreeNode, null);
        }

        static void RecursiveUnsplit(DataTreeNode dataTreeNode, List<string> splittedData)
        {
            SchemaTreeNode schemaTreeNode = dataTreeNode.CorrespondingSchemaTreeNode;
            bool hasChildren = schemaTreeNode.GetNodeList("node").Count > 0;
            bool hasLexeme = schemaTreeNode.GetSingleNode("io[@lexeme]") != null;
            // A leaf here is a node whose schema declares no child nodes, so a childless lexeme
            // node inside a split subtree is appended like any other leaf.
            if(splittedData != null && !hasChildren)
            {
                string quote = dataTreeNode.DataTree.TypesBase.GetType(dataTreeNode.CorrespondingSchemaTreeNode.GetAttribute("type")).Quote;
                splittedData.Add(quote + dataTreeNode.Value + quote);
            }
            else
            {
                if(hasLexeme)
                    splittedData = new List<string>();
                dataTreeNode.GetNodeList("*").ForEach(child => RecursiveUnsplit(child, splittedData));
                if(hasLexeme && hasChildren)
                {
                    UnsplitFormula unsplitFormula = schemaTreeNode.UnsplitFormula;
                    string[] splittedDataArray = splittedData.ToArray();
                    dataTreeNode.Value = unsplitFormula == null ? string.Join(",", splittedDataArray) : unsplitFormula.CalculateValue(dataTreeNode, splittedDataArray);
                }
            }
        }
    }
}
