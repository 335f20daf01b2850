/*
 * Wraps one format XML element. It holds the element's code, version and legacyCode attributes,
 * which are empty strings when absent, and a map from each requisite or indicator код to a
 * ValueChecker built from that element. FastChecker looks up checkers in this map by the part of a
 * line before the colon.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.FastChecker
{
    public class FormatDescription
    {
        public FormatDescription(XmlElement formatElement)
        {
            Code = formatElement.GetAttribute("code");
            Version = formatElement.GetAttribute("version");
            LegacyCode = formatElement.GetAttribute("legacyCode");
            CheckUpNodes = CreateCheckUpNodesCollection(formatElement);
        }

        [System.Obsolete("Нужно использовать CheckUpNodes")]
        public Hashtable CheckUpNodesCollection
        {
            // Copies into a new Hashtable on every access, so changes to the copy never reach
            // CheckUpNodes.
            get { return new Hashtable(CheckUpNodes); }
        }

        internal Dictionary<string, ValueChecker> CheckUpNodes { get; private set; }
        public string Code{ get; private set; }
        public string Version{ get; private set; }
        public string LegacyCode{ get; private set; }

        private static Dictionary<string, ValueChecker> CreateCheckUpNodesCollection(XmlElement formatElement)
        {
            var result = new Dictionary<string, ValueChecker>();
            // The union returns matches in document order, which decides which element is kept for
            // a repeated код.
            XmlNodeList nodeList = formatElement.SelectNodes("f:definition//f:реквизит | f:definition//f:показатель",
                                                              FormatNamespaces.NamespaceManager);
            if (nodeList != null) foreach (XmlElement xmlElement in nodeList)
            {
                string requesiteCode = xmlElement.GetAttribute("код");
                // The first element with a given код is kept; later duplicates are skipped instead
                // of making Add throw.
                if (result.ContainsKey(requesiteCode))
                    continue;
                result.Add(requesiteCode, new ValueChecker(xmlElement));
            }
            return result;
        }
    }
}
