/*
 * Abstract base for classes that write an error log's XML form under a given parent node, using
 * the factory supplied at construction.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public abstract class ErrorLogXmlRepresentor
    {
        public ErrorLogXmlRepresentor(XmlRepresentationFactory xmlRepresentationFactory)
        {
            XmlRepresentationFactory = xmlRepresentationFactory;
        }

        protected XmlRepresentationFactory XmlRepresentationFactory { get; }

        public abstract void GetXmlRepresentation(ErrorLog errorLog, XmlNode parentNode);
    }
}
