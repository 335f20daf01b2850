/*
 * A tree-node error source for form activities. It is built from a data tree node, or rebuilt from
 * an XML element through TreeNodeErrorSource.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class FormActivitiesErrorSource : TreeNodeErrorSource
    {
        public FormActivitiesErrorSource(XmlElement errorSourceElement) : base(errorSourceElement)
        {
        }

        public FormActivitiesErrorSource(DataTreeNode dataTreeNode) : base(dataTreeNode)
        {
        }

        /// <summary>
        /// Overload resolution on this static type routes the call to the visitor's form-activities
        /// handler.
        /// </summary>
        public override void Visit(IVisitor visitor)
        {
            visitor.VisitErrorSource(this);
        }
    }
}
