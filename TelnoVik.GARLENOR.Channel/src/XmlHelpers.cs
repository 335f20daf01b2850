/*
 * Creates a named element, appends it as the last child of the given node and returns it, so
 * callers can go on to set attributes or inner text; both serializers create their elements
 * through it.
 */
namespace TelnoVik.GARLENOR.Channel
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;

    internal static class XmlHelpers
    {
        public static XmlElement CreateChildElement(XmlNode parentNode, string elementName)
        {
            if (parentNode == null)
                throw new ArgumentNullException("parentNode");

            if (elementName == null)
                throw new ArgumentNullException("elementName");

            // A document node has no owner document, so when the parent is the document root, the
            // parent itself is used to create the element.
            XmlDocument ownerDocument = parentNode.OwnerDocument;
            if (ownerDocument == null)
                ownerDocument = ((XmlDocument) parentNode);

            // ReSharper disable PossibleNullReferenceException
            XmlElement newChild = ownerDocument.CreateElement(elementName);
            // ReSharper restore PossibleNullReferenceException
            parentNode.AppendChild(newChild);
            return newChild;
        }
    }
}
