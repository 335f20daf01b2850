/*
 * Base for writers that put an error source into XML under a given parent node, reaching the other
 * writers through the factory passed in.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    [System.Serializable]
    public abstract class ErrorSourceXmlRepresentor
    {
        protected XmlRepresentationFactory XmlRepresentationFactory { get; private set; }

        public ErrorSourceXmlRepresentor(XmlRepresentationFactory xmlRepresentationFactory)
        {
            XmlRepresentationFactory = xmlRepresentationFactory;
        }

        public abstract void GetXmlRepresentation(ErrorSource errorSource, XmlNode parentNode);
    }
}
