/*
 * Compares an XML document, given as a string, BinaryData or XmlDocument, with an expected
 * document. Before comparing, each XPath in xpathToCheck is looked up in both documents. The
 * actual node's content is checked against its own pattern and then copied into the expected
 * document, so those places always match. If sorting is on, both trees have their attributes and
 * child elements put in a fixed order. The trees are then compared recursively: attributes, child
 * count, children pair by pair, then text. Every failure, including bad input and bad XPath,
 * surfaces as SatisfyException.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

#endregion

namespace TelnoVik.GARLENOR.Core.Text
{
    public class XmlPattern : StringPattern
    {
        public XmlPattern([NotNull] BinaryData expectedData)
            : this(expectedData, false, new XmlNamespaceManager(new NameTable()), new Dictionary<string, StringPattern>())
        {
        }

        public XmlPattern([NotNull] BinaryData expectedData, bool sort, [NotNull] Dictionary<string, StringPattern> xpathToCheck)
            : this(expectedData, sort, new XmlNamespaceManager(new NameTable()), xpathToCheck)
        {
        }

        /// <summary>
        /// The private constructor runs first to check and store the shared settings; only then is
        /// the expected document decoded.
        /// </summary>
        public XmlPattern([NotNull] BinaryData expectedData, bool sort, [NotNull] XmlNamespaceManager namespaceManager, [NotNull] Dictionary<string, StringPattern> xpathToCheck)

            // ReSharper disable ConstructorInitializerLoop
            : this(sort, xpathToCheck, namespaceManager)

        // ReSharper restore ConstructorInitializerLoop
        {
            if(expectedData == null)
                throw new ArgumentNullException("expectedData");
            // This replaces the empty document the field was initialized with.
            expectedDocument = expectedData.DecodeXml();
        }

        public XmlPattern(string expectedData)
            : this(expectedData, false, new XmlNamespaceManager(new NameTable()), new Dictionary<string, StringPattern>())
        {
        }

        public XmlPattern(string expectedData, bool sort, [NotNull] Dictionary<string, StringPattern> xpathToCheck)
            : this(expectedData, sort, new XmlNamespaceManager(new NameTable()), xpathToCheck)
        {
        }

        public XmlPattern(string expectedData, bool sort, [NotNull] XmlNamespaceManager namespaceManager, [NotNull] Dictionary<string, StringPattern> xpathToCheck)

            // ReSharper disable ConstructorInitializerLoop
            : this(sort, xpathToCheck, namespaceManager)

        // ReSharper restore ConstructorInitializerLoop
        {
            if(expectedData == null)
                throw new ArgumentNullException("expectedData");
            // Loads into the empty document the field was initialized with.
            expectedDocument.LoadXml(expectedData);
        }

        private XmlPattern(bool sort, [NotNull] Dictionary<string, StringPattern> xpathToCheck, [NotNull] XmlNamespaceManager namespaceManager)
        {
            if(xpathToCheck == null)
                throw new ArgumentNullException("xpathToCheck");
            if(namespaceManager == null)
                throw new ArgumentNullException("namespaceManager");
            this.sort = sort;
            this.xpathToCheck = xpathToCheck;
            this.namespaceManager = namespaceManager;
        }

        public override void Check(string testedString)
        {
            try
            {
                // Null is turned into ArgumentNullException here so that the catch below reports
                // it the same way as a parse error.
                if(testedString == null)
                    throw new ArgumentNullException("testedString");
                var actualDocoment = new XmlDocument();
                actualDocoment.LoadXml(testedString);
                Check(actualDocoment);
            }
            catch(ArgumentNullException exception)
            {
                throw new SatisfyException(exception.Message, exception);
            }
            catch(XmlException exception)
            {
                throw new SatisfyException(exception.Message, exception);
            }
        }

        public void Check(BinaryData data)
        {
            try
            {
                if(data == null)
                    throw new ArgumentNullException("data");
                var xmlDocument = data.DecodeXml();
                Check(xmlDocument);
            }
            catch(ArgumentNullException exception)
            {
                throw new SatisfyException(exception.Message, exception);
            }
            catch(XmlException exception)
            {
                throw new SatisfyException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Both the expected document and the one passed in are modified here: XPath values are
        /// copied into the expected one, and sorting reorders both in place.
        /// </summary>
        public void Check(XmlDocument actualDocument)
        {
            try
            {
                if(actualDocument == null)
                    throw new ArgumentNullException("actualDocument");
                // This runs before sorting, so XPaths with positional steps refer to the
                // documents' original order.
                UpdateExpectedXml(actualDocument);

                if(sort)
                {
                    SortXml(expectedDocument.DocumentElement);
                    SortXml(actualDocument.DocumentElement);
                }

                CompareElements(expectedDocument.DocumentElement, actualDocument.DocumentElement);
            }
            catch(ArgumentException exception)
            {
                throw new SatisfyException(exception.Message, exception);
            }
            catch(System.Xml.XPath.XPathException exception)
            {
                throw new SatisfyException(exception.Message, exception);
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendLine("XML-шаблон:");
            builder.AppendLine("* XPaths:");
            foreach(var keyValue in xpathToCheck)
                builder.AppendFormat("  {0} => {1}\n", keyValue.Key, keyValue.Value);
            builder.AppendFormat("* XML:\n{0}", FormatXml(expectedDocument));
            return builder.ToString();
        }

        /// <summary>
        /// Writes the document with four-space indentation for readable messages.
        /// </summary>
        protected static string FormatXml(XmlDocument xmlDocument)
        {
            var stringWriter = new StringWriter();
            var xmlTextWriter = new XmlTextWriter(stringWriter)
                {
                    Formatting = Formatting.Indented,
                    Indentation = 4,
                    IndentChar = ' ',
                };
            xmlDocument.WriteTo(xmlTextWriter);
            return stringWriter.GetStringBuilder().ToString();
        }

        /// <summary>
        /// Children are sorted first, so a parent sorts them by their already-ordered OuterXml.
        /// Nodes are collected before removal so that the live ChildNodes and Attributes lists are
        /// not changed while being enumerated. Only element children are moved; text and comment
        /// children stay put, so after re-appending they come before all elements.
        /// </summary>
        private static void SortXml(XmlElement element)
        {
            var elements = new ArrayList();
            var attribures = new ArrayList();

            foreach(XmlNode childNode in element.ChildNodes)
            {
                if(childNode.NodeType == XmlNodeType.Element)
                {
                    SortXml((XmlElement)childNode);
                    elements.Add(childNode);
                }
                // Attributes are never members of ChildNodes; they are handled separately through
                // Attributes.
                System.Diagnostics.Debug.Assert(!(childNode.NodeType == XmlNodeType.Attribute));
            }
            foreach(XmlAttribute attribute in element.Attributes)
                attribures.Add(attribute);

            foreach(XmlElement elementToRemove in elements)
                element.RemoveChild(elementToRemove);
            foreach(XmlAttribute attributeToRemove in attribures)
                element.RemoveAttributeNode(attributeToRemove);

            elements.Sort(new ElementComparer());
            attribures.Sort(new AttributeComparer());

            foreach(XmlAttribute attributeToAdd in attribures)
                element.SetAttributeNode(attributeToAdd);
            foreach(XmlElement elementToAdd in elements)
                element.AppendChild(elementToAdd);
        }

        /// <summary>
        /// Only the first node each XPath selects is used, in each document. A node missing from
        /// either document stops the check.
        /// </summary>
        private void UpdateExpectedXml(XmlDocument actualDocument)
        {
            foreach(var item in xpathToCheck)
            {
                var xpath = item.Key;
                var check = item.Value;
                var testedNode = actualDocument.SelectSingleNode(xpath, namespaceManager);
                if(testedNode == null)
                    throw new SatisfyException(string.Format("Не найден узел {0} в текущем документе", xpath));
                var templateNode = expectedDocument.SelectSingleNode(xpath, namespaceManager);
                if(templateNode == null)
                    throw new SatisfyException(string.Format("Не найден узел {0} в шаблонном документе", xpath));

                switch(testedNode.NodeType)
                {
                case XmlNodeType.Element:
                    // The actual content is copied before checking, so the later tree comparison
                    // never fails at this element.
                    templateNode.InnerXml = testedNode.InnerXml;
                    DoCheck(check, testedNode.InnerXml, xpath);
                    break;
                // For an attribute only the value is copied, while the pattern sees its InnerXml,
                // as noted below.
                case XmlNodeType.Attribute:
                    templateNode.Value = testedNode.Value;
                    // For an attribute InnerXml is its escaped value text, so the pattern sees
                    // entities such as &amp; rather than the raw characters.
                    DoCheck(check, testedNode.InnerXml, xpath);
                    break;
                default:
                    // Text, comment and other node kinds are rejected, not checked.
                    throw new SatisfyException(string.Format("Тип \"{0}\" узла \"{1}\" не поддерживается", testedNode.NodeType, xpath));
                }
            }
        }

        private static void DoCheck(StringPattern check, string testedValue, string xpath)
        {
            try
            {
                check.Check(testedValue);
            }
            catch(SatisfyException exception)
            {
                // The pattern's own failure is kept as the inner exception, and this message adds
                // the XPath.
                throw new SatisfyException(string.Format("Узел {0} не удовлетворяет шаблону \"{1}\"", xpath, check), exception);
            }
        }

        /// <summary>
        /// Attributes are compared first, then the child count, then children by position, then the
        /// whole InnerText. A text difference deep inside may therefore be reported by a child
        /// first.
        /// </summary>
        private void CompareElements(XmlElement expectedElement, XmlElement actualElement)
        {
            CompareAttributes(expectedElement, actualElement);

            var expectedChildNodes = expectedElement.ChildNodes;
            var actualChildNodes = actualElement.ChildNodes;
            if(expectedChildNodes.Count != actualChildNodes.Count)
                throw new SatisfyException(FormatErrorMessage(expectedElement, expectedChildNodes.Count.ToString(), actualElement, actualChildNodes.Count.ToString(), "Количество дочерних узлов не совпадает"));
            for(var i = 0; i < expectedChildNodes.Count; i++)
                CompareNodes(expectedChildNodes[i], actualChildNodes[i]);

            if(!expectedElement.InnerText.Equals(actualElement.InnerText))
                throw new SatisfyException(FormatErrorMessage(expectedElement, expectedElement.InnerText, actualElement, actualElement.InnerText, "Значения узлов не совпадают"));
        }

        private void CompareNodes(XmlNode expectedNode, XmlNode actualNode)
        {
            if(expectedNode.NodeType == XmlNodeType.Element && actualNode.NodeType == XmlNodeType.Element)
                CompareElements((XmlElement)expectedNode, (XmlElement)actualNode);
            else
            {
                // Non-element nodes, or an element paired with a non-element, are compared only by
                // InnerXml; text content is covered by the InnerText check in CompareElements.
                if(expectedNode.InnerXml != actualNode.InnerXml)
                    throw new SatisfyException(FormatErrorMessage(expectedNode, expectedNode.InnerXml, actualNode, actualNode.InnerXml, "Значения узлов не совпадают"));
            }
        }

        private static void CompareAttributes(XmlElement expectedElement, XmlElement actualElement)
        {
            var expectedAttributes = expectedElement.Attributes;
            // Counts are compared first; GetAttribute returns an empty string for a missing
            // attribute, so a missing one differs only from a non-empty expected value.
            if(expectedAttributes.Count != actualElement.Attributes.Count)
                throw new SatisfyException(FormatErrorMessage(expectedElement, expectedAttributes.Count.ToString(), actualElement, actualElement.Attributes.Count.ToString(), "Разное количество атрибутов"));
            foreach(XmlAttribute attribute in expectedAttributes)
                if(actualElement.GetAttribute(attribute.Name) != attribute.Value)
                    throw new SatisfyException(FormatErrorMessage(expectedElement, attribute.Value, actualElement, actualElement.GetAttribute(attribute.Name), "Значения атрибутов узлов не совпадают"));
        }

        private static string FormatErrorMessage(XmlNode expected, string expectedValue, XmlNode actual, string actualValue, string message)
        {
            // The < after each value shows where the value ends, so trailing spaces stay visible.
            return string.Format("{0}\nшаблонный узел: {1}\nзначение:{2}<\nтекущий узел:   {3}\nзначение:{4}<\n",

                                 message, GetNodePath(expected), FormatText(expectedValue), GetNodePath(actual), FormatText(actualValue));
        }

        private static string GetNodePath(XmlNode node)
        {
            var xPath = new StringBuilder();
            if(node.NodeType == XmlNodeType.Attribute)
                xPath.Append("@");
            xPath.Append(node.Name);
            // The node's parent is read from the non-public field parentNode of its runtime type
            // instead of ParentNode, which is null for an attribute.
            node = (XmlNode)node.GetType().GetField("parentNode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(node);
            for(; node.ParentNode != null; node = node.ParentNode)
            {
                xPath.Insert(0, "/");
                xPath.Insert(0, node.Name);
            }
            xPath.Insert(0, "//");
            return xPath.ToString();
        }

        private class AttributeComparer : IComparer
        {
            public int Compare(object object1, object object2)
            {
                var attribute1 = (XmlAttribute)object1;
                var attribute2 = (XmlAttribute)object2;
                // String.CompareTo is a culture-sensitive comparison.
                return attribute1.Name.CompareTo(attribute2.Name);
            }
        }

        private class ElementComparer : IComparer
        {
            public int Compare(object object1, object object2)
            {
                var element1 = (XmlElement)object1;
                var element2 = (XmlElement)object2;
                // Elements are ordered by their full serialized text, so name, attributes and
                // content all take part. For example, <a x="1"/> sorts before <b/>.
                return element1.OuterXml.CompareTo(element2.OuterXml);
            }
        }

        /// <summary>
        /// Shared by every Check call and changed by each of them, as described above.
        /// </summary>
        private readonly XmlDocument expectedDocument = new XmlDocument();

        private readonly XmlNamespaceManager namespaceManager;
        private readonly bool sort;
        private readonly Dictionary<string, StringPattern> xpathToCheck;
    }
}
