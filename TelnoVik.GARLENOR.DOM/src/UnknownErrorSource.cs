/*
 * Keeps an error source element's type attribute and its full outer XML, so the original markup of
 * a source with an unrecognised type is kept.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    [System.Serializable]
    public class UnknownErrorSource : StringErrorSource
    {
        public UnknownErrorSource(XmlElement errorSourceElement) : base(errorSourceElement)
        {
            Type = errorSourceElement.GetAttribute(typeAttributeName);
            OuterXml = errorSourceElement.OuterXml;
        }

        public string OuterXml { get; private set; }

        public string Type { get; private set; }
    }
}
