/*
 * Detaches a data node with its subtree and can put it back where it was, using the parent and
 * next sibling recorded when Do runs.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public class RemoveTreeNodeOperation : TreeNodeOperation
	{
		private DataTreeNode parentTreeNode;
		private DataTreeNode nextSiblingTreeNode;
		private string parentTreeNodeXPath;
		private string nextSiblingTreeNodeXPath;

		public RemoveTreeNodeOperation(DataTreeNode treeNode)
			: base(treeNode)
		{
			
		}

		public RemoveTreeNodeOperation(DataTree dataTree, XmlElement operationElement)
			: base(dataTree, operationElement)
		{
			
		}

		public override void Do()
		{
			// Parent and next sibling must be read before removal, while the node is still linked.
			// Undo reinserts the node before that sibling, or as the document root when there was
			// no parent.
			parentTreeNode = treeNode.Parent;
			nextSiblingTreeNode = treeNode.GetNextSibling();
			if (parentTreeNode != null)
				parentTreeNodeXPath = parentTreeNode.XPath;
			// The XPaths are kept only for the log entry written by FillXmlDescription.
			if (nextSiblingTreeNode != null)
				nextSiblingTreeNodeXPath = nextSiblingTreeNode.XPath;
            DataXmlElement.Remove();
		}

		public override void Undo()
		{
			if (parentTreeNode != null)
				parentTreeNode.AttachChildNode(DataTreeNode, nextSiblingTreeNode);
			else
				DataTreeNode.AttachAsRootNode();
		}

		protected override void FillXmlDescription(XmlElement xmlElement)
		{
			base.FillXmlDescription(xmlElement);
			xmlElement.SetAttribute("parent", parentTreeNodeXPath);
			if (nextSiblingTreeNode != null)
				xmlElement.SetAttribute("nextSibling", nextSiblingTreeNodeXPath);
		}
	}
}
