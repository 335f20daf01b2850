/*
 * Collects the attributes propagated onto an XML element and adds namespace nodes to an element;
 * null is allowed only where the annotations mark it.
 */
using System.Xml;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.CopyPasting.CryptographyXml
{
    /// <summary>
    ///     Из класса XmlUtils
    /// </summary>
    public interface IXmlTool
    {
        [CanBeNull]
        CanonicalXmlNodeList GetPropagatedAttributes([CanBeNull] XmlElement elem);

        void AddNamespaces([NotNull] XmlElement elem, [CanBeNull] CanonicalXmlNodeList namespaces);
    }
}
