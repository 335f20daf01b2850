/*
 * An error source described by text, built from a string or from an XML element through
 * StringErrorSource.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class FileLineErrorSource : StringErrorSource
    {
        public FileLineErrorSource(XmlElement errorSourceElement) : base(errorSourceElement)
        {
        }

        public FileLineErrorSource(string description) : base(description)
        {
        }

        /// <summary>
        /// Passing this with its static type selects the visitor's FileLineErrorSource overload,
        /// which completes double dispatch.
        /// </summary>
        public override void Visit(IVisitor visitor)
        {
            visitor.VisitErrorSource(this);
        }
    }
}
