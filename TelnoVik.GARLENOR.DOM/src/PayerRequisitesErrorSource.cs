/*
 * A tree-node error source for payer requisites. It is built from a data tree node, or rebuilt
 * from XML through TreeNodeErrorSource.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class PayerRequisitesErrorSource : TreeNodeErrorSource
    {
        public PayerRequisitesErrorSource(XmlElement errorSourceElement) : base(errorSourceElement)
        {
        }

        public PayerRequisitesErrorSource(DataTreeNode dataTreeNode) : base(dataTreeNode)
        {
        }

        /// <summary>
        /// The static type of this makes the visitor run its payer-requisites overload.
        /// </summary>
        public override void Visit(IVisitor visitor)
        {
            visitor.VisitErrorSource(this);
        }
    }
}
