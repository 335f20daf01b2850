/*
 * Writes an error log as an errors element appended under the parent, with each error written
 * inside it by the factory's error writer.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class StandardErrorLogXmlRepresentor : ErrorLogXmlRepresentor
    {
        public StandardErrorLogXmlRepresentor(XmlRepresentationFactory xmlRepresentationFactory)
            : base(xmlRepresentationFactory)
        {
        }

        public override void GetXmlRepresentation(ErrorLog errorLog, XmlNode parentNode)
        {
            XmlElement errorsElement = GetOwnerDocument(parentNode).CreateElement("errors");
            parentNode.AppendChild(errorsElement);

            foreach (Error error in errorLog)
                base.XmlRepresentationFactory.GetErrorXmlRepresentor().GetXmlRepresentation(error, errorsElement);
        }

        /// <summary>
        /// A document node has no owner document, so the document itself is used to create new
        /// elements.
        /// </summary>
        private XmlDocument GetOwnerDocument(XmlNode parentNode)
        {
            if (parentNode.NodeType == XmlNodeType.Document)
                return (XmlDocument)parentNode;
            return parentNode.OwnerDocument;
        }
    }
}
