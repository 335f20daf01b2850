/*
 * Base for writers that turn one error into XML under a given parent node, keeping the factory for
 * reaching the other writers.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public abstract class ErrorXmlRepresentor
    {
        protected XmlRepresentationFactory XmlRepresentationFactory { get; private set; }

        public ErrorXmlRepresentor(XmlRepresentationFactory xmlRepresentationFactory)
        {
            XmlRepresentationFactory = xmlRepresentationFactory;
        }

        public abstract void GetXmlRepresentation(Error error, XmlNode parentNode);
    }
}
