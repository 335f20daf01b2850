/*
 * A tree-node error source for tax-payer data. When built from a data tree node, it also records
 * the XPath of the matching tax-payer element.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    [Serializable]
    public class TaxPayerErrorSource : TreeNodeErrorSource
    {
        public TaxPayerErrorSource(XmlElement errorSourceElement) : base(errorSourceElement)
        {
        }

        public TaxPayerErrorSource(DataTreeNode dataTreeNode) : base(dataTreeNode)
        {
            // The ancestor-or-self axis also matches when dataTreeNode is itself that element.
            TaxPayerTreeNodeXPath = dataTreeNode.GetSingleNode("ancestor-or-self::Данные_о_налогоплательщике").XPath;
        }

        /// <summary>
        /// This stays null for instances built from an XmlElement, because only the tree-node
        /// constructor assigns it.
        /// </summary>
        public string TaxPayerTreeNodeXPath { get; }

        public override void Visit(IVisitor visitor)
        {
            visitor.VisitErrorSource(this);
        }
    }
}
