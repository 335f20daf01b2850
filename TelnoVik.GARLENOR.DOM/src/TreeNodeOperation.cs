/*
 * Base for operations on one data node. It keeps the node and its XPath, taken at construction,
 * logs that path in a node child element, and can find the node again from such an entry.
 */
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;
using TelnoVik.GARLENOR.DOM.Storage;

namespace TelnoVik.GARLENOR.DOM
{
	public abstract class TreeNodeOperation : Operation
	{
		protected DataTreeNode treeNode;
		protected string xpath;

		public TreeNodeOperation(DataTreeNode treeNode)
		{
			this.treeNode = treeNode;
            xpath = treeNode.XPath;
		}

		/// <summary>
		/// The logged path is resolved from the tree's root node. It must still match a node,
		/// because the chained constructor reads that node's XPath.
		/// </summary>
		public TreeNodeOperation(DataTree dataTree, XmlElement operationElement)
			: this(dataTree.RootNode.GetSingleNode(((XmlElement)operationElement.SelectSingleNode("node")).GetAttribute("xpath")))
		{
		}

		public DataTreeNode DataTreeNode
		{
			get { return treeNode; }
		}

	    protected DataXmlElement DataXmlElement
	    {
	        get { return treeNode.dataXmlElement; }
	    }

	    protected override void FillXmlDescription(XmlElement xmlElement)
		{
            base.FillXmlDescription(xmlElement);
            var treeNodeElement = xmlElement.OwnerDocument.CreateElement("node");
            xmlElement.AppendChild(treeNodeElement);
            treeNodeElement.SetAttribute("xpath", xpath);
		}
	}
}
