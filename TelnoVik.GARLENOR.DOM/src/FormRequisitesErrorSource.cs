/*
 * A tree-node error source for form requisites. It is created from a data tree node, or restored
 * from XML through TreeNodeErrorSource.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class FormRequisitesErrorSource : TreeNodeErrorSource
    {
        public FormRequisitesErrorSource(XmlElement errorSourceElement) : base(errorSourceElement)
        {
        }

        public FormRequisitesErrorSource(DataTreeNode dataTreeNode) : base(dataTreeNode)
        {
        }

        /// <summary>
        /// The static type of this decides which visitor overload runs for form requisites.
        /// </summary>
        public override void Visit(IVisitor visitor)
        {
            visitor.VisitErrorSource(this);
        }
    }
}
