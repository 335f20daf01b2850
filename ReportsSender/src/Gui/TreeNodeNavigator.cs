/*
 * Walks the nodes of a TreeView lazily in pre-order and returns the first or last node that passes
 * a test. Each search starts again from the roots, so it sees the tree as it stands at that
 * moment. Collapsed nodes are visited too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    /// <summary>
    /// Finds nodes of a tree in display order: parents before their children, depth first.
    /// </summary>
    public class TreeNodeNavigator
    {
        public TreeNodeNavigator([NotNull] TreeView treeView)
        {
            this.treeView = treeView;
        }

        [CanBeNull]
        public TreeNode FindFirstNode([NotNull] Func<TreeNode, bool> condition)
        {
            return GetNodes(treeView.Nodes).FirstOrDefault(condition);
        }

        [CanBeNull]
        public TreeNode FindLastNode([NotNull] Func<TreeNode, bool> condition)
        {
            // LastOrDefault has to test every node in the tree, even when a match comes early.
            return GetNodes(treeView.Nodes).LastOrDefault(condition);
        }

        private static IEnumerable<TreeNode> GetNodes(TreeNodeCollection nodes)
        {
            foreach(TreeNode node in nodes)
            {
                yield return node;
                // Recursion goes one nested iterator deep per tree level, and a child's whole
                // subtree is yielded before the next sibling.
                foreach(var child in GetNodes(node.Nodes))
                    yield return child;
            }
        }

        private readonly TreeView treeView;
    }
}
