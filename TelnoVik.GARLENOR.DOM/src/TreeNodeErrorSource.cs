/*
 * TreeNodeErrorSource is an abstract error source tied to a node of a data tree. It is built in
 * one of two ways: from a serialized element, keeping that element's first child, or from a live
 * DataTreeNode, keeping its description and XPath. In the second case it also builds a nested
 * chain of "node" elements running from the tree root down to that node. Each element in the chain
 * gets a name, an index when the schema marks the node as multiple, the schema description, a
 * lexeme taken from the schema's "io" child, and a description child read through the schema's
 * description-path. SerializeInternalData copies that chain into the target document.
 */
using System;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    [Serializable]
    public abstract class TreeNodeErrorSource : ErrorSource
    {
        const string lexemeAttributeName = "lexeme";
        /// <summary>
        /// Only the description element is restored here; Description and XPathInDataTree stay null
        /// on this path.
        /// </summary>
        public TreeNodeErrorSource(XmlElement errorSourceElement)
        {
            // "*" selects the first child element, or null if there is none.
            DataTreeNodeDescriptionElement = (XmlElement)errorSourceElement.SelectSingleNode("*");
        }

        public TreeNodeErrorSource(DataTreeNode dataTreeNode)
        {
            Description = dataTreeNode.Description;
            DataTreeNodeDescriptionElement = GetDataTreeNodeDescription(dataTreeNode);
            XPathInDataTree = dataTreeNode.XPath;
        }

        [Obsolete]
        public string Description { get; private set; }
        public XmlElement DataTreeNodeDescriptionElement { get; private set; }
        public string XPathInDataTree { get; private set; }

        #region ComponentModelImpl

        protected override void SerializeInternalData(XmlElement parentElement)
        {
            // A deep import is required because the chain was built in its own XmlDocument, and
            // appending a node owned by another document throws.
            var dataTreeNodeDescriptionElement = parentElement.OwnerDocument.ImportNode(DataTreeNodeDescriptionElement, true);
            parentElement.AppendChild(dataTreeNodeDescriptionElement);
        }

        #endregion

        /// <summary>
        /// Walks upward through Parent, wrapping the previously built element inside each new
        /// ancestor element. For A &gt; B &gt; C starting at C, it builds C, then B containing C,
        /// then A containing B, and returns A.
        /// </summary>
        XmlElement GetDataTreeNodeDescription(DataTreeNode dataTreeNode)
        {
            var document = new XmlDocument();
            XmlElement lastDescriptionElement = null;
            for (var node = dataTreeNode; node != null; node = node.Parent)
            {
                var parentDescriptionElement = CreateNodeDescription(node, document);
                lastDescriptionElement.Do(desc => parentDescriptionElement.AppendChild(desc));
                lastDescriptionElement = parentDescriptionElement;
            }
            return lastDescriptionElement;
        }

        XmlElement CreateNodeDescription(DataTreeNode dataTreeNode, XmlDocument ownerDocument)
        {
            var result = ownerDocument.CreateElement("node");
            AddNameAttribute(result, dataTreeNode);
            // The index attribute is written only for nodes whose schema counterpart is marked as
            // multiple, so single nodes carry a name alone.
            AddIndexAttribute(result, dataTreeNode);
            AddDescriptionAttribute(dataTreeNode, result);
            AddLexemeAttribute(dataTreeNode, result);
            AddDescriptionNode(dataTreeNode, result);
            return result;
        }

        private static void AddNameAttribute(XmlElement result, DataTreeNode dataTreeNode)
        {
            result.SetAttribute("name", dataTreeNode.Name);
        }

        private static void AddIndexAttribute(XmlElement result, DataTreeNode dataTreeNode)
        {
            if(NodeIsMultiple(dataTreeNode))
                result.SetAttribute("index", dataTreeNode.GetTreeNodeNumber().ToString());
        }

        private static void AddDescriptionAttribute(DataTreeNode dataTreeNode, XmlElement xmlElement)
        {
            var description = GetDescriptionFromSchema(dataTreeNode);
            if (!string.IsNullOrEmpty(description))
                xmlElement.SetAttribute("description", description);
        }

        private static string GetDescriptionFromSchema(DataTreeNode dataTreeNode)
        {
            return dataTreeNode.CorrespondingSchemaTreeNode.Return(n => n.Description, string.Empty);
        }

        private static void AddDescriptionNode(DataTreeNode dataTreeNode, XmlElement result)
        {
            var pathToDescriptionNode = GetAttributeFromSchema(dataTreeNode, "description-path");
            // An empty path skips the child, which includes the empty fallback used when there is
            // no schema counterpart.
            if (pathToDescriptionNode == string.Empty) return;
            var descriptionNode = dataTreeNode.GetSingleNode(pathToDescriptionNode);
            // The child is also skipped when the path matches nothing in the data node.
            if (descriptionNode == null) return;
            var descriptionElement = CreateChildElement(result, "description");
            descriptionElement.SetAttribute("name", descriptionNode.Name);
            descriptionElement.SetAttribute("value", descriptionNode.Value);
        }

        private static void AddLexemeAttribute(DataTreeNode dataTreeNode, XmlElement result)
        {
            // Follows schema node, then its "io" child, then the lexeme attribute, and sets the
            // attribute only when it is non-empty.
            dataTreeNode.CorrespondingSchemaTreeNode.Return(schemaTreeNode => schemaTreeNode.GetSingleNode("io"))
                .Return(ioNode => ioNode.GetAttribute(lexemeAttributeName))
                .If(attr => !string.IsNullOrEmpty(attr))
                .Do(attr => result.SetAttribute(lexemeAttributeName, attr));
        }

        private static bool NodeIsMultiple(DataTreeNode dataTreeNode)
        {
            // bool.TryParse ignores case, so "True" yields true, while a missing value or "yes"
            // yields false, as does having no schema node.
            return dataTreeNode.CorrespondingSchemaTreeNode.Return(n => { bool result; return bool.TryParse(n.GetAttribute("multiple"), out result) && result; }, false);
        }

        private static string GetAttributeFromSchema(DataTreeNode dataTreeNode, string attributeName)
        {
            return dataTreeNode.CorrespondingSchemaTreeNode.Return(n => n.GetAttribute(attributeName), string.Empty);
        }
    }
}
