using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    /// <summary>
    /// An element of a 2-НДФЛ file checked against its XSD. Errors name the element by the
    /// documentation the XSD gives it, or by its name where there is none.
    /// </summary>
    public class ValidatableXmlNode
    {
        public ValidatableXmlNode(XmlSchema schema, XmlNode node)
        {
            Schema = schema;
            Node = node;
            ErrorLog = new ErrorLog();
        }

        public XmlSchema Schema { get; private set; }

        public XmlNode Node { get; private set; }

        /// <summary>
        /// Filled by Validate.
        /// </summary>
        public ErrorLog ErrorLog { get; private set; }

        /// <summary>
        /// Validates the node and its subtree against the schema and returns ErrorLog.
        /// </summary>
        public List<Error> Validate()
        {
            var document = Node.OwnerDocument;
            if (!document.Schemas.Contains(Schema))
                document.Schemas.Add(Schema);
            document.Validate((sender, args) =>
                {
                    var name = (sender as XmlNode).Return(n => n.LocalName, Node.LocalName);
                    var path = CollectUserFrendlyPathByXsdSchema(ReqursiveElementSearchInXsdSchemaByName(name), name);
                    ErrorLog.Add(args.Severity == XmlSeverityType.Error
                                     ? ErrorLog.NewError(path, args.Message)
                                     : ErrorLog.NewWarning(path, args.Message));
                }, Node);
            return ErrorLog;
        }

        /// <summary>
        /// The element's documentation text, e.g. "Сведения о доходах физического лица", or the
        /// name when the schema gives none.
        /// </summary>
        protected string CollectUserFrendlyPathByXsdSchema(XmlSchemaElement element, string name)
        {
            var documentation = element.Return(e => e.Annotation)
                                       .Return(a => a.Items.OfType<XmlSchemaDocumentation>().FirstOrDefault())
                                       .Return(d => d.Markup)
                                       .Return(markup => string.Concat(markup.Select(m => m.Value).ToArray()).Trim());
            return string.IsNullOrEmpty(documentation) ? name : documentation + " (" + name + ")";
        }

        /// <summary>
        /// The first declaration of an element with this name anywhere in the schema, or null.
        /// </summary>
        protected XmlSchemaElement ReqursiveElementSearchInXsdSchemaByName(string name)
        {
            var visitedTypes = new HashSet<XmlSchemaType>();
            foreach (XmlSchemaObject item in Schema.Items)
            {
                var found = Search(item, name, visitedTypes);
                if (found != null)
                    return found;
            }
            return null;
        }

        private XmlSchemaElement Search(XmlSchemaObject schemaObject, string name, HashSet<XmlSchemaType> visitedTypes)
        {
            var element = schemaObject as XmlSchemaElement;
            if (element != null)
            {
                if (element.Name == name)
                    return element;
                return Search(element.SchemaType ?? FindNamedType(element.SchemaTypeName), name, visitedTypes);
            }
            var complexType = schemaObject as XmlSchemaComplexType;
            if (complexType != null)
            {
                if (!visitedTypes.Add(complexType))
                    return null;
                return Search(complexType.Particle, name, visitedTypes);
            }
            var group = schemaObject as XmlSchemaGroupBase;
            if (group != null)
            {
                foreach (XmlSchemaObject item in group.Items)
                {
                    var found = Search(item, name, visitedTypes);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        private XmlSchemaType FindNamedType(XmlQualifiedName typeName)
        {
            if (typeName == null || typeName.IsEmpty)
                return null;
            return Schema.Items.OfType<XmlSchemaType>().FirstOrDefault(t => t.Name == typeName.Name);
        }
    }
}
