/*
 * An XmlElement with two extra slots: the cached SchemaTreeNode wrapper, set by
 * CreateSchemaTreeNode, and an Index that SchemaTreeNode.CompareTo sorts by.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Storage.Schema
{
    public class SchemaXmlElement : XmlElement
    {
        public SchemaTreeNode treeNode;
        public SchemaXmlElement(string prefix, string localName, string namespaceURI, XmlDocument doc)
            : base(prefix, localName, namespaceURI, doc)
        {
        }

        /// <summary>
        /// Stays 0 until assigned, so elements never given an Index compare as equal.
        /// </summary>
        public int Index { get; set; }
    }
}
