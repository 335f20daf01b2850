/*
 * Wraps a SchemaXmlElement from a schema document and exposes its attributes and related nodes as
 * typed properties. Attribute names and child XPath change with the schema's FormatVersion.
 * Instances come from CreateSchemaTreeNode, which caches one node per element on the element
 * itself, so Parent, GetSingleNode and GetNodeList return the same object for the same element.
 * Attribute-backed properties reread the XML on every access and fall back to empty strings, 0,
 * false or null. Virtual nodes act as transparent groupings when non-virtual children are
 * collected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;
using TelnoVik.GARLENOR.DOM.Storage.DataTree;

namespace TelnoVik.GARLENOR.DOM.Storage.Schema
{
    /// <summary>
    /// Shows the value attribute in the debugger, labelled by NodeName.
    /// </summary>
    [DebuggerDisplay("{Value}", Name = "{NodeName}")]
    public class SchemaTreeNode : IComparable
    {
        // Данные:
        private SchemaXmlElement schemaXmlElement;
        // Свойства:
        public string Name
        {
            // LocalName, so any namespace prefix is left out.
            get { return schemaXmlElement.LocalName; }
        }

        public string Value
        {
            get { return schemaXmlElement.GetAttribute("value"); }
        }

        public bool Virtual
        {
            get { return GetBoolValueOfAttribute("virtual"); }
        }

        public bool CanBeEmpty
        {
            get { return GetBoolValueOfAttribute("canBeEmpty"); }
        }

        public string DefaultValue
        {
            // Tells an absent attribute (null) apart from one set to an empty string.
            get { return HasAttribute("defaultValue") ? GetAttribute("defaultValue") : null; }
        }

        public int MaxLength
        {
            get { return GetIntValueOfAttribute("maxLength"); }
        }

        public int IntegralPartLength
        {
            get { return GetIntValueOfAttribute("integralPartLength"); }
        }

        public int FractionalPartLength
        {
            get { return GetIntValueOfAttribute("fractionalPartLength"); }
        }

        public string TypeOfNode
        {
            get { return GetAttribute("type"); }
        }

        public bool Multiple
        {
            get { return GetBoolValueOfAttribute("multiple"); }
        }

        public bool Optional
        {
            get { return GetBoolValueOfAttribute("optional"); }
        }

        public string NodeName
        {
            // The Old format identifies nodes by name; all other versions use lexeme.
            get { return GetAttribute((Schema.FormatVersion == Schema.Version.Old) ? "name" : "lexeme"); }
        }

        public DependenciesCollection Dependencies { get; private set; }

        /// <summary>
        /// The element's full markup, including its children.
        /// </summary>
        public string xml { get { return schemaXmlElement.OuterXml; } }

        public Schema Schema { get; private set; }

        public string[] ViewExtractXPathes
        {
            // Takes the xpath attribute of each view/extract element; an extract without one
            // contributes an empty string.
            get { return GetNodeList("view/extract").Select(extractNode => extractNode.GetAttribute("xpath")).ToArray(); }
        }

        public string DataNodeName
        {
            get
            {
                switch (Schema.FormatVersion)
                {
                    case Schema.Version.Statistics:
                        // Statistics nodes without a lexeme get a name built from their row and
                        // column: rowNum 3 and colNum 4 give "Показатель_3_4".
                        return HasAttribute("lexeme") ? GetAttribute("lexeme") : "Показатель_" + GetAttribute("rowNum") + "_" + GetAttribute("colNum");

                    case Schema.Version.New_Data:
                        return GetAttribute("lexeme");

                    case Schema.Version.New_Format:
                        return GetAttribute("lexeme");

                    case Schema.Version.Old:
                        return GetAttribute("name");
                }
                // An unrecognized FormatVersion yields null.
                return null;
            }
        }

        public SchemaTreeNode Parent
        {
            get
            {
                // Null when the parent is the document itself rather than an element, or when
                // there is no parent.
                return schemaXmlElement.ParentNode
                    .If(n => n.NodeType == XmlNodeType.Element)
                    .Return(n => CreateSchemaTreeNode(Schema, (XmlElement)n));
            }
        }

        public SplitFormula SplitFormula
        {
            // Null when there is no split child; otherwise a new formula object is built on every
            // access.
            get { return GetSingleNode("split").Return(splitNode => new SplitFormula(splitNode)); }
        }

        public UnsplitFormula UnsplitFormula
        {
            get { return GetSingleNode("unsplit").Return(unsplitNode => new UnsplitFormula(unsplitNode)); }
        }

        public Category Category
        {
            get
            {
                var categoryString = GetAttribute("category");

                // An empty or absent category means Common. Any other text must name a Category
                // member, ignoring case, or Enum.Parse throws.
                if (string.IsNullOrEmpty(categoryString)
                    )
                    return Category.Common;
                return (Category) Enum.Parse(typeof (Category), categoryString, true);
            }
        }

        public string Description
        {
            get
            {
                // Only the Old format reads the description attribute; the other versions return
                // name directly.
                if (Schema.FormatVersion != Schema.Version.Old)
                {
                    return GetAttribute("name");
                }

                var desc = GetAttribute("description");
                if (string.IsNullOrEmpty(desc))
                {
                    // The Old-format fallback is name, followed by the io child's lexeme in
                    // parentheses when present, for example "X(Y)".
                    desc = GetAttribute("name");
                    var ioNode = GetSingleNode("io");
                    if (ioNode != null)
                    {
                        var ioNodeName = ioNode.GetAttribute("lexeme");
                        if (!string.IsNullOrEmpty(ioNodeName))
                            desc = desc + "(" + ioNodeName + ")";
                    }
                }
                return desc;
            }
        }

        public Type ErrorSourceType
        {
            get
            {
                SchemaTreeNode current = this;
                var errorSourceType = string.Empty;
                var attributeName = Schema.FormatVersion == Schema.Version.Old ? "error_source_type" : "errorSourceType";

                // Walks up through ancestors until a non-empty attribute is found, so a type set
                // on an outer node applies to every node below it.
                while (current != null && errorSourceType == string.Empty)
                {
                    errorSourceType = current.GetAttribute(attributeName);

                    current = current.Parent;
                }

                // The name is resolved only within the assembly that defines TreeNodeErrorSource;
                // a name that matches no type there gives null.
                return typeof (TreeNodeErrorSource).Assembly.GetType(errorSourceType);
            }
        }

        public IEnumerable<SchemaTreeNode> ChildDataNodes
        {
            get
            {
                // Each version keeps its data nodes under its own namespace prefix, while Old uses
                // unprefixed node elements.
                switch (Schema.FormatVersion)
                {
                    case Schema.Version.Statistics:
                        return GetNodeList("child::stat:node");

                    case Schema.Version.New_Data:
                        return GetNodeList("child::data:node");

                    case Schema.Version.New_Format:
                        return GetNodeList("child::format:node");

                    case Schema.Version.Old:
                        return GetNodeList("child::node");
                }
                return null;
            }
        }

        // Операции:
        public int CompareTo(object obj)
        {
            // Orders nodes by the Index stored on their elements; obj must be a SchemaTreeNode or
            // the cast throws.
            return schemaXmlElement.Index.CompareTo(((SchemaTreeNode)obj).schemaXmlElement.Index);
        }
        public static SchemaTreeNode CreateSchemaTreeNode(Schema schema, XmlElement xmlElement)
        {
            // Elements not created by a SchemaXmlDocument are not SchemaXmlElement, and give null.
            var schemaXmlElement = xmlElement as SchemaXmlElement;
            if(schemaXmlElement == null)
                return null;
            // Returning the cached node keeps one wrapper per element, so comparing nodes by
            // reference works.
            if (schemaXmlElement.treeNode != null)
                return schemaXmlElement.treeNode;
            var node = new SchemaTreeNode {
                Schema = schema,
                schemaXmlElement = schemaXmlElement,
                Dependencies = new DependenciesCollection(schemaXmlElement),
            };
            // Stored before returning so that later lookups of this element reuse this node.
            schemaXmlElement.treeNode = node;
            return node;
        }

        public string GetAttribute(string name)
        {
            return schemaXmlElement.GetAttribute(name);
        }
        public bool HasAttribute(string name)
        {
            return schemaXmlElement.HasAttribute(name);
        }

        public SchemaTreeNode GetSingleNode(string xPath)
        {
            return (schemaXmlElement.SelectSingleNode(xPath, XmlNamespaces.NamespaceManager) as XmlElement)
                .Return(e => CreateSchemaTreeNode(Schema, e));
        }

        /// <summary>
        /// Each call copies the list into a new ArrayList.
        /// </summary>
        [Obsolete("Используйте метод GetNodeList()")]
        public ArrayList GetNodes(string xPath)
        {
            return new ArrayList(GetNodeList(xPath));
        }

        public List<SchemaTreeNode> GetNodeList(string xPath)
        {
            var xmlNodes = schemaXmlElement.SelectNodes(xPath, XmlNamespaces.NamespaceManager);
            if (xmlNodes == null)
                return new List<SchemaTreeNode>();

            // The XPath must select only elements, because Cast throws on other node kinds.
            return xmlNodes.Cast<XmlElement>().Select (xmlElement => CreateSchemaTreeNode(Schema, xmlElement)).ToList();
        }

        [Obsolete("Используйте метод GetNonVirtualChildNodeList()")]
        public ArrayList GetNonVirtualChildNodes()
        {
            return new ArrayList(GetNonVirtualChildNodeList());
        }

        /// <summary>
        /// Virtual children are replaced by their non-virtual descendants in order: children A and
        /// virtual V holding B and C give A, B, C.
        /// </summary>
        public List<SchemaTreeNode> GetNonVirtualChildNodeList()
        {
            var list = new List<SchemaTreeNode>();
            foreach (var kid in ChildDataNodes)
                kid.RecursiveGetNonVirtualChildNodes(list);
            return list;
        }

        public List<SchemaTreeNode> GetVirtualChildNodeList()
        {
            return GetNodeList("child::node[@virtual='true']");
        }

        [Obsolete("Используйте метод GetVirtualChildNodeList()")]
        public ArrayList GetVirtualChildNodes()
        {
            return new ArrayList(GetVirtualChildNodeList());
        }

        public PresenceFormula GetPresenceFormula(PresenceState actual, bool checkRedundant)
        {
            // Null when there is no presence child; actual and checkRedundant are passed through
            // unchanged.
            return GetSingleNode("presence").Return(n => new PresenceFormula(n, actual, checkRedundant));
        }

        public void SetCorrespondence(DataXmlElement dataXmlElement)
        {
            // Records on the data element which schema element describes it.
            dataXmlElement.CorrespondingSchemaXmlElement = schemaXmlElement;
        }

        public SchemaTreeNode FindChildNodeByDataName(string dataNodeName)
        {
            switch (Schema.FormatVersion)
            {
                case Schema.Version.Statistics:
                    // Statistics names may be computed from rowNum and colNum, so they cannot be
                    // matched by XPath and are compared through DataNodeName instead.
                    return ChildDataNodes.FirstOrDefault(childNode => childNode.DataNodeName == dataNodeName);

                case Schema.Version.New_Data:
                    // dataNodeName is inserted into a single-quoted XPath literal as is, so it
                    // must not contain a single quote.
                    return GetSingleNode("data:node[@lexeme='" + dataNodeName + "']");

                case Schema.Version.New_Format:
                    return GetSingleNode("format:node[@lexeme='" + dataNodeName + "']");

                case Schema.Version.Old:
                    return GetSingleNode("node[@name='" + dataNodeName + "']");
            }
            return null;
        }

        // Реализация:
        private void RecursiveGetNonVirtualChildNodes(List<SchemaTreeNode> childNodes)
        {
            // A virtual node contributes its data children, recursively, instead of itself.
            if (Virtual) ChildDataNodes.ToList().ForEach(n => n.RecursiveGetNonVirtualChildNodes(childNodes));
            else childNodes.Add(this);
        }
        private int GetIntValueOfAttribute(string name)
        {
            // A missing or non-numeric attribute leaves result at 0.
            int result; int.TryParse(GetAttribute(name), out result);
            return result;
        }
        private bool GetBoolValueOfAttribute(string name)
        {
            // Any text other than "true" or "false" (case-insensitive) leaves result false.
            Boolean result; Boolean.TryParse(GetAttribute(name), out result);
            return result;
        }
    }
}
