/*
 * Writable XmlNodeList backed by a List. Nodes stay in the order they were added, and Item, Count
 * and enumeration read that list directly. Duplicates are kept, and an index out of range throws
 * as List does.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.CopyPasting.CryptographyXml
{
    /// <summary>
    ///     Из класса CanonicalXmlNodeList: список узлов, в который можно добавлять
    /// </summary>
    public class CanonicalXmlNodeList : XmlNodeList
    {
        public void Add(XmlNode node)
        {
            nodes.Add(node);
        }

        public override XmlNode Item(int index)
        {
            return nodes[index];
        }

        public override IEnumerator GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        public override int Count => nodes.Count;

        private readonly List<XmlNode> nodes = new List<XmlNode>();
    }
}
