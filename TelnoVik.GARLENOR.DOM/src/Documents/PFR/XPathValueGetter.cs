using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// Reads element text by an XPath relative to a context node without throwing on a missing
    /// node.
    /// </summary>
    public class XPathValueGetter
    {
        private readonly XmlNamespaceManager xmlnsManager;

        public XPathValueGetter(XmlNamespaceManager xmlnsManager)
        {
            this.xmlnsManager = xmlnsManager;
        }

        /// <summary>
        /// The trimmed text of the first node found, or null when the context or the node is
        /// missing.
        /// </summary>
        public string SafeGetString(XmlNode context, XPath xpath)
        {
            if (context == null || xpath == null)
                return null;
            var node = context.SelectSingleNode(xpath.ToString(), xmlnsManager);
            return node == null ? null : node.InnerText.Trim();
        }

        /// <summary>
        /// 0 when the node is missing or its text is not a whole number.
        /// </summary>
        public int SafeGetInt(XmlNode context, XPath xpath)
        {
            int result;
            int.TryParse(SafeGetString(context, xpath), out result);
            return result;
        }
    }
}
