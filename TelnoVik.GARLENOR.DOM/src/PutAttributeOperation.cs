/*
 * Sets one attribute of a data node, the value attribute by default, and remembers the previous
 * value so Undo can put it back. It can also be rebuilt from its own XML log entry. The node is
 * located through TreeNodeOperation, and the element written by FillXmlDescription carries name,
 * value and oldValue.
 */
using System.Xml;
using TelnoVik.GARLENOR.DOM.Storage;

namespace TelnoVik.GARLENOR.DOM
{
	public class PutAttributeOperation : TreeNodeOperation
	{
		private string oldAttributeValue;

		public PutAttributeOperation(string attributeValue, string attributeName, DataTreeNode treeNode)
			: base(treeNode)
		{
			Initialize(attributeName, attributeValue);
		}

		public PutAttributeOperation(string attributeValue, DataTreeNode treeNode)
			: base(treeNode)
		{
			Initialize("value", attributeValue);
		}

		/// <summary>
		/// Rebuilds the operation from a logged element; oldValue is not read back, since Do
		/// captures it again.
		/// </summary>
		public PutAttributeOperation(DataTree dataTree, XmlElement operationElement)
			: base(dataTree, operationElement)
		{
			Initialize(operationElement.GetAttribute("name"), operationElement.GetAttribute("value"));
		}

		public string AttributeName { get; private set; }

		public string AttributeValue { get; private set; }

		public override void Do()
		{
			// The old value is captured here, before the write, and Undo relies on Do having run
			// first.
			oldAttributeValue = treeNode.GetAttribute(AttributeName);
            DataXmlElement.SetAttribute(AttributeName, AttributeValue);
		}

		public override void Undo()
		{
			// Undo sets the attribute directly on the element, so nothing new is recorded in the
			// active transaction.
			DataXmlElement.SetAttribute(AttributeName, oldAttributeValue);
		}

		protected override void FillXmlDescription(XmlElement xmlElement)
		{
			base.FillXmlDescription(xmlElement);
			xmlElement.SetAttribute("name", AttributeName);
			xmlElement.SetAttribute("value", AttributeValue);
			xmlElement.SetAttribute("oldValue", oldAttributeValue);
		}

		private void Initialize(string attributeName, string attributeValue)
		{
			AttributeValue = attributeValue;
			AttributeName = attributeName;
		}
	}
}
