/*
 * Keeps the open path of data tree nodes for one category as a stack, with the root at the bottom.
 * Build pushes children along a schema plan, FindEndingBound and Pop close sections when an ending
 * token arrives, and FindIntersection finds where a plan meets the open path. Errors go to the
 * root's data tree.
 */
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    public class Branch
    {
        private readonly DataTree dataTree;
        private readonly Category category;
        private readonly Stack<DataTreeNode> stack = new Stack<DataTreeNode>();

        public Branch(DataTreeNode rootNode, Category category)
        {
            this.dataTree = rootNode.DataTree;
            this.category = category;
            stack.Push(rootNode);
        }

        public DataTreeNode FindIntersection(SchemaTreeNode schemaTreeNode)
        {
            // Stack enumeration runs from the top down, so the deepest open node for this schema
            // node is returned, or null if none matches.
            return stack.FirstOrDefault(iNode => schemaTreeNode == iNode.CorrespondingSchemaTreeNode);
        }

        public SchemaTreeNode FindEndingBound(Token token)
        {
            if (stack.Count == 0)
                return null;

            SchemaTreeNode node = stack.Peek().CorrespondingSchemaTreeNode;
            var excludedBoundNode = node;

            // Climbs schema parents from the top node, remembering the last non-virtual one; the
            // first node whose io ending equals the token yields that remembered node, and passing
            // the root yields null.
            while (node != null)
            {
                if (!node.Virtual)
                    excludedBoundNode = node;

                var ioNode = node.GetSingleNode("io");
                if (ioNode != null && ioNode.GetAttribute("ending") == token.Value)
                    return excludedBoundNode;

                node = node.Parent;
            }
            return null;
        }

        public void Build(List<SchemaTreeNode> buildingPlan, TokensTable tokensTable, Token token)
        {
            // Skips the plan's last entry and creates the rest from next-to-last down to index 0,
            // each under the node pushed before it; only index 0, the token's node, gets the token
            // value.
            for (int i = buildingPlan.Count - 2; i >= 0; i--)
            {
                DataTreeNode child;

                child = stack.Peek().CreateChildNode(buildingPlan[i]);
                stack.Push(child);
                
                if (i == 0)
                    child.Value = token.Value;
            }
        }

        public void Pop(SchemaTreeNode excludedBoundNode, TokensTable tokensTable, Token token)
        {
            if (stack.Count == 0) return;
            var dataTreeNode = stack.Peek();
            var schemaTreeNode = dataTreeNode.CorrespondingSchemaTreeNode;
            var nonVirtual = schemaTreeNode;
            // Stops at excludedBoundNode and leaves it open; a warning is added for each non-empty
            // non-semantics ending that differs from the token unless this branch is semantics,
            // and the stack pops only for non-virtual nodes.
            while (nonVirtual != excludedBoundNode)
            {
                foreach (var ender in nonVirtual.GetNodeList("io").Where(n => n.Category != Category.Semantics))
                {
                    string requiredEnding = ender.GetAttribute("ending");
                    if (requiredEnding != string.Empty && requiredEnding != token.Value && category != Category.Semantics)
                       AddError("Отсутствует необходимый разделитель '" + requiredEnding + "'", token, ErrorLevel.Warning);

                    tokensTable.CloseIfAmbiguityWasOpened(nonVirtual);
                }
                if (!nonVirtual.Virtual)
                    stack.Pop();
                nonVirtual = nonVirtual.Parent;
            }
        }

        public void AddError(string description, Token token, ErrorLevel level)
        {
            dataTree.AddError(description, token.BuildErrorSource(), level);
        }
    }
}
