/*
 * Replaces a data node's inner text and keeps the prior text for Undo. Like the attribute
 * operation, it logs value and oldValue and can be rebuilt from that log entry.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public class PutInnerTextOperation : TreeNodeOperation
	{
		private string oldValue;

		public PutInnerTextOperation(string value, DataTreeNode treeNode)
			: base(treeNode)
		{
			Initialize(value);
		}

		public PutInnerTextOperation(DataTree dataTree, XmlElement operationElement)
			: base(dataTree, operationElement)
		{
			Initialize(operationElement.GetAttribute("value"));
		}

		public string Value { get; private set; }

		public override void Do()
		{
            oldValue = DataXmlElement.InnerText;
            // Assigning InnerText replaces every child of the element with a single text node.
            DataXmlElement.InnerText = Value;
		}

		public override void Undo()
		{
            DataXmlElement.InnerText = oldValue;
		}

		protected override void FillXmlDescription(XmlElement xmlElement)
		{
			base.FillXmlDescription(xmlElement);
			xmlElement.SetAttribute("value", Value);
			xmlElement.SetAttribute("oldValue", oldValue);
		}

		private void Initialize(string value)
		{
			Value = value;
		}
	}
}
