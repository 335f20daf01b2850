/*
 * Writes an error source by letting the source serialize itself into the parent, which must be an
 * XmlElement or the cast throws.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class ErrorSourceXmlSerializer : ErrorSourceXmlRepresentor
    {
        public ErrorSourceXmlSerializer(XmlRepresentationFactory xmlRepresentationFactory) : base(xmlRepresentationFactory)
        {
        }

        public override void GetXmlRepresentation(ErrorSource errorSource, XmlNode parentNode)
        {
            errorSource.Serialize((XmlElement)parentNode);
        }
    }
}
