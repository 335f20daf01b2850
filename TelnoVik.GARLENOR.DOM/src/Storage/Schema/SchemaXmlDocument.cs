/*
 * An XmlDocument that holds a deep copy of a schema root and creates all its elements as
 * SchemaXmlElement, which CreateSchemaTreeNode requires. ParentSchema links the copy back to the
 * schema that owns it.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Storage.Schema
{
    public class SchemaXmlDocument : XmlDocument
    {
        public SchemaXmlDocument(Schema parentSchema, XmlElement rootXmlElement)
        {
            ParentSchema = parentSchema;
            AppendChild(ImportNode(rootXmlElement, deep: true));
        }

        public Schema ParentSchema { get; private set; }

        /// <summary>
        /// ImportNode calls this for each copied element, which is what makes the imported tree
        /// consist of SchemaXmlElement.
        /// </summary>
        public override XmlElement CreateElement(string prefix, string localName, string namespaceURI)
        {
            return new SchemaXmlElement(prefix, localName, namespaceURI, this);
        }
    }
}
