/*
 * Writes one error as an error element under the parent, carrying its description, level, type, id
 * and tags, then hands the error source to the factory's source writer to fill in that element.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class StandardErrorXmlRepresentor : ErrorXmlRepresentor
    {
        public StandardErrorXmlRepresentor(XmlRepresentationFactory xmlRepresentationFactory)
            : base(xmlRepresentationFactory)
        {
        }

        public override void GetXmlRepresentation(Error error, XmlNode parentNode)
        {
            var errorElement = GetOwnerDocument(parentNode).CreateElement("error");
            errorElement.SetAttribute("description", error.Description);
            errorElement.SetAttribute("level", error.Level.ToString());
            errorElement.SetAttribute("errorType", error.Type.ToString());
            errorElement.SetAttribute("id", error.Id);
            errorElement.SetAttribute("tags", error.Tags);
            // Success is written only when true and justification only when non-empty, so a
            // missing attribute means false or none.
            if (error.Success)
                errorElement.SetAttribute("success", "true");
            if (!string.IsNullOrEmpty(error.Justification))
                errorElement.SetAttribute("justification", error.Justification);
            parentNode.AppendChild(errorElement);

            XmlRepresentationFactory.GetErrorSourceXmlRepresentor().GetXmlRepresentation(error.Source, errorElement);
        }

        /// <summary>
        /// Same rule as the log writer: a document parent creates the element itself.
        /// </summary>
        private XmlDocument GetOwnerDocument(XmlNode parentNode)
        {
            if (parentNode.NodeType == XmlNodeType.Document) return (XmlDocument)parentNode;
            return parentNode.OwnerDocument;
        }
    }
}
