/*
 * Wraps a schema XML element in a SchemaXmlDocument and exposes it as a tree of SchemaTreeNode
 * values. The root's namespace decides the format version, and that version picks the paths used
 * to find the root data node and to look nodes up by name. The constructor gives every schema
 * element a sequential Index in document order.
 */
using System.Linq;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Storage.Schema
{
    public class Schema
    {
        public enum Version { New_Data, New_Format, Old, Statistics }

        public Schema(XmlElement schemaXmlElement, string name)
        {
            Name = name;
            Document = new SchemaXmlDocument(this, schemaXmlElement);
            IndexingSchemaElements();
        }

        public string Namespace
        {
            get { return Document.DocumentElement?.NamespaceURI; }
        }

        public string Name { get; }

        public string КНД
        {
            get { return Document.DocumentElement?.GetAttribute("knd"); }
        }

        public SchemaTreeNode RootNode
        {
            // A new SchemaTreeNode is built from the document element on each read.
            get { return SchemaTreeNode.CreateSchemaTreeNode(this, Document.DocumentElement); }
        }

        public SchemaTreeNode RootDataNode
        {
            get
            {
                if (RootNode == null)
                    return null;
                switch (FormatVersion)
                {
                    case Version.Statistics:
                        return RootNode.GetSingleNode("stat:node");
                    case Version.New_Data:
                        return RootNode.GetSingleNode("data:node");
                    case Version.New_Format:
                        return RootNode.GetSingleNode("format:node");
                    case Version.Old:
                        return RootNode.GetSingleNode("storage/node");
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Any other namespace, including none, counts as Old.
        /// </summary>
        public Version FormatVersion
        {
            get
            {
                switch (Namespace)
                {
                    case XmlNamespaces.StatisticsSchema:
                        return Version.Statistics;
                    case XmlNamespaces.DataSchema:
                        return Version.New_Data;
                    case XmlNamespaces.FormatSchema:
                        return Version.New_Format;
                    default:
                        return Version.Old;
                }
            }
        }

        public SchemaXmlDocument Document { get; }

        public void Save(string fileName)
        {
            Document.Save(fileName);
        }

        /// <summary>
        /// Searches the root and its descendants by lexeme, or by name in the Old format, and
        /// returns one node through GetSingleNode.
        /// </summary>
        public SchemaTreeNode FindNode(string nodeName)
        {
            switch (FormatVersion)
            {
                case Version.Statistics:
                    return RootNode.GetSingleNode("descendant-or-self::stat:node[@lexeme=" + XPathLiteral(nodeName) + "]");
                case Version.New_Data:
                    return RootNode.GetSingleNode("descendant-or-self::data:node[@lexeme=" + XPathLiteral(nodeName) + "]");
                case Version.New_Format:
                    return RootNode.GetSingleNode("descendant-or-self::format:node[@lexeme=" + XPathLiteral(nodeName) + "]");
                case Version.Old:
                    return RootNode.GetSingleNode("descendant-or-self::node[@name=" + XPathLiteral(nodeName) + "]");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Without an apostrophe the value is wrapped in single quotes; otherwise it is split at
        /// each apostrophe and joined with concat, e.g. O'Neil gives concat('O', "'", 'Neil'). Null
        /// gives ''.
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (value == null || value.IndexOf('\'') < 0)
                return "'" + value + "'";
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }

        private void IndexingSchemaElements()
        {
            // Old schemas number only the elements below storage; other formats number every
            // element from the document element down, itself included.
            var path = FormatVersion == Version.Old ? "storage/descendant::*" : "/descendant::*";
            var i = 0;
            foreach (var schemaXmlElement in Document.DocumentElement.SelectNodes(path).Cast<XmlNode>().Where(n => n.NodeType == XmlNodeType.Element))
                ((SchemaXmlElement)schemaXmlElement).Index = i++;
        }
    }
}
