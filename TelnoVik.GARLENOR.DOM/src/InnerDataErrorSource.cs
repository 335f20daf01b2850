/*
 * An error source that carries no data of its own. Neither constructor stores anything, and
 * SerializeInternalData adds nothing to the parent element.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class InnerDataErrorSource : ErrorSource
    {
        public InnerDataErrorSource(XmlElement errorSourceElement)
        {
        }

        public InnerDataErrorSource()
        {
        }
        
        /// <summary>
        /// Hands this to the visitor so that its inner-data overload is chosen.
        /// </summary>
        public override void Visit(IVisitor visitor)
        {
            visitor.VisitErrorSource(this);
        }

        protected override void SerializeInternalData(XmlElement parentElement)
        {
        }
    }
}
