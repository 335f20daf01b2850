/*
 * Writes a data tree as XML to a file or stream in code page 1251. Each Save stores the tree of
 * the given node and builds the document from that tree's root, not from the node passed.
 * PrepareXmlDocument declares the xsi namespace and a schema location, then SaveNode copies names,
 * values and child order recursively.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public class IONSaver : ISaver
	{
		private DataTree dataTree;

		public void Save(DataTreeNode dataTreeNode, string filename)
		{
			dataTree = dataTreeNode.DataTree;
			XmlDocument xmlDocument = PrepareXmlDocument();
			FileInfo fileInfo = new FileInfo(filename);
			using (StreamWriter fileStream = new StreamWriter(fileInfo.FullName, false, Encoding.GetEncoding(1251)))
				xmlDocument.Save(fileStream);
		}

		/// <summary>
		/// The writer is flushed but not disposed, so the caller's stream is left open.
		/// </summary>
		public void Save(DataTreeNode dataTreeNode, Stream stream)
		{
			dataTree = dataTreeNode.DataTree;
			XmlDocument xmlDocument = PrepareXmlDocument();
			var fileStreamWriter = new StreamWriter(stream, Encoding.GetEncoding(1251));
			xmlDocument.Save(fileStreamWriter);
			fileStreamWriter.Flush();
		}

		public string GetCorrectFileName(DataTreeNode dataTreeNode)
		{
			throw new System.NotSupportedException();
		}

		private XmlDocument PrepareXmlDocument()
		{
			XmlDocument document = new XmlDocument();
			document.AppendChild(document.CreateElement(dataTree.RootNode.Name));
			document.DocumentElement.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
			// This overload puts noNamespaceSchemaLocation into the XMLSchema-instance namespace,
			// which the xsi prefix declared above is bound to.
			document.DocumentElement.SetAttribute("noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance",
			                                      "NP_NO_2_180_06_001_001.xsd");
			SaveNode(dataTree.RootNode, document.DocumentElement);
			return document;
		}

		private static void SaveNode(DataTreeNode sourceNode, XmlElement destinationElement)
		{
			// A null or empty value adds no text node, so such an element is written empty; any
			// text comes before the child elements.
			if (!string.IsNullOrEmpty(sourceNode.Value))
				destinationElement.AppendChild(destinationElement.OwnerDocument.CreateTextNode(sourceNode.Value));
			foreach (DataTreeNode treeNode in sourceNode.GetNodeList("child::*"))
			{
				XmlElement newNode = destinationElement.OwnerDocument.CreateElement(treeNode.Name);
				destinationElement.AppendChild(newNode);
				SaveNode(treeNode, newNode);
			}
		}
	}
}
