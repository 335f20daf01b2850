using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// Common part of the readers of pension fund documents: the XPath to build paths from and the
    /// value getter over the document's namespaces.
    /// </summary>
    internal abstract class PfrReaderBase : IPfrReader
    {
        protected readonly XPath xpath;
        protected readonly XPathValueGetter xPathValueGetter;

        protected PfrReaderBase(XPath xpath, XmlNamespaceManager xmlnsManager)
        {
            this.xpath = xpath;
            xPathValueGetter = new XPathValueGetter(xmlnsManager);
        }

        public abstract CommonData ReadCommonData();

        protected string SafeGetString(XmlElement context, XPath path)
        {
            return xPathValueGetter.SafeGetString(context, path);
        }

        /// <summary>
        /// Reads an xs:dateTime value, e.g. "2017-02-10T12:30:00+03:00"; a missing node or a bad
        /// value throws.
        /// </summary>
        protected DateTime GetXmlDateTime(XmlElement context, XPath path)
        {
            var value = SafeGetString(context, path);
            if (value == null)
                throw new FormatException("Узел " + path + " отсутствует");
            return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.RoundtripKind);
        }
    }
}
