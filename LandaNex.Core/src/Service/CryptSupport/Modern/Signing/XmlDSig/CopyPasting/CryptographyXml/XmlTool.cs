/*
 * Gathers the namespace declarations and xml:* attributes in scope for an element by walking
 * upward from it through its ancestors, then writes such a list onto an element as attributes. Per
 * element, a declaration is synthesized for its own prefix and for prefixed attributes, unless
 * that element declares the prefix or an ancestor binds it to the same URI. Only the nearest
 * default namespace is kept. Because the walk goes upward, nearer entries come first in the list.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.CopyPasting.CryptographyXml
{
    /// <summary>
    ///     Из класса XmlUtils
    /// </summary>
    public class XmlTool : IXmlTool
    {
        /// <summary>
        /// Namespace declarations (and xml:* attributes) in force on the element, collected from it and
        /// its ancestors.
        /// </summary>
        public CanonicalXmlNodeList GetPropagatedAttributes(XmlElement elem)
        {
            // A null element gives null rather than an empty list, and AddNamespaces accepts that
            // null and does nothing.
            if(elem == null)
                return null;
            var namespaces = new CanonicalXmlNodeList();
            // Only the first default declaration met, the one nearest to elem, is kept. Farther
            // ones are then skipped as committed, since their own element carries an xmlns
            // attribute.
            var defaultNamespaceToAdd = true;
            for(XmlNode ancestorNode = elem; ancestorNode != null; ancestorNode = ancestorNode.ParentNode)
            {
                var ancestorElement = ancestorNode as XmlElement;
                if(ancestorElement == null)
                    continue;
                AddNamespaceIfNeeded(elem, namespaces, ancestorElement, ancestorElement.Prefix, ancestorElement.NamespaceURI);
                if(!ancestorElement.HasAttributes)
                    continue;
                foreach(XmlAttribute attribute in ancestorElement.Attributes)
                {
                    if(defaultNamespaceToAdd && attribute.LocalName == "xmlns")
                    {
                        var namespaceAttribute = elem.OwnerDocument.CreateAttribute("xmlns", xmlnsNamespace);
                        namespaceAttribute.Value = attribute.Value;
                        namespaces.Add(namespaceAttribute);
                        defaultNamespaceToAdd = false;
                        continue;
                    }
                    // Prefixed declarations and xml:* attributes are added as found, so a prefix
                    // declared at several levels appears once per level, nearest first.
                    if(attribute.Prefix == "xmlns" || attribute.Prefix == "xml")
                    {
                        namespaces.Add(attribute);
                        continue;
                    }
                    // Other attributes in a namespace need their prefix in scope too; e.g. an
                    // attribute a:id requires xmlns:a.
                    if(attribute.NamespaceURI.Length > 0)
                        AddNamespaceIfNeeded(elem, namespaces, ancestorElement, attribute.Prefix, attribute.NamespaceURI);
                }
            }
            return namespaces;
        }

        /// <summary>
        /// Copies the declarations onto the element, skipping those it already has.
        /// </summary>
        public void AddNamespaces(XmlElement elem, CanonicalXmlNodeList namespaces)
        {
            if(namespaces == null)
                return;
            foreach(XmlNode attribute in namespaces)
            {
                // The name is rebuilt from prefix and local name, e.g. "xmlns:a". Since the list
                // is nearest first, the first entry with a given name is set, and later duplicates
                // are skipped by HasAttribute.
                var name = attribute.Prefix.Length > 0 ? attribute.Prefix + ":" + attribute.LocalName : attribute.LocalName;
                if(elem.HasAttribute(name) || (name == "xmlns" && elem.Prefix.Length == 0))
                    continue;
                var namespaceAttribute = elem.OwnerDocument.CreateAttribute(name);
                namespaceAttribute.Value = attribute.Value;
                elem.SetAttributeNode(namespaceAttribute);
            }
        }

        private static void AddNamespaceIfNeeded(XmlElement elem, CanonicalXmlNodeList namespaces, XmlElement element, string prefix, string namespaceUri)
        {
            if(IsCommittedNamespace(element, prefix) || IsRedundantNamespace(element, prefix, namespaceUri))
                return;
            var namespaceAttribute = elem.OwnerDocument.CreateAttribute(GetNamespaceAttributeName(prefix), xmlnsNamespace);
            namespaceAttribute.Value = namespaceUri;
            namespaces.Add(namespaceAttribute);
        }

        private static bool IsCommittedNamespace(XmlElement element, string prefix)
        {
            // This checks only that the prefix is declared on this element, whatever URI it is
            // bound to.
            return element.HasAttribute(GetNamespaceAttributeName(prefix));
        }

        private static bool IsRedundantNamespace(XmlElement element, string prefix, string namespaceUri)
        {
            // The search starts at the parent, so a binding on the element itself counts as
            // committed, not redundant.
            for(var ancestorNode = element.ParentNode; ancestorNode != null; ancestorNode = ancestorNode.ParentNode)
            {
                if(ancestorNode is XmlElement ancestorElement && IsCommittedNamespace(ancestorElement, prefix) &&
                   ancestorElement.GetAttribute(GetNamespaceAttributeName(prefix)) == namespaceUri)
                    return true;
            }
            return false;
        }

        private static string GetNamespaceAttributeName(string prefix)
        {
            // An empty prefix maps to the default declaration; e.g. "" gives "xmlns" and "a" gives
            // "xmlns:a".
            return prefix.Length > 0 ? "xmlns:" + prefix : "xmlns";
        }

        private const string xmlnsNamespace = "http://www.w3.org/2000/xmlns/";
    }
}
