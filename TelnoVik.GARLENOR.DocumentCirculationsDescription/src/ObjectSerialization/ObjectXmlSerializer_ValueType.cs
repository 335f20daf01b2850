/*
 * Converts values of the type given at construction to and from an XML element's inner text, using
 * the invariant culture both ways so the text reads back the same under any culture.
 */
using System;
using System.Xml;
using System.Globalization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public class ObjectXmlSerializer_ValueType : ObjectXmlSerializer
    {
        public ObjectXmlSerializer_ValueType(Type type)
        {
            this.type = type;
        }

        public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
        {
            xmlElement.InnerText = Convert.ToString(obj, CultureInfo.InvariantCulture);
        }

        public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
        {
            // Parses with the invariant culture, as Serialize writes with it, so values round-trip
            // regardless of culture settings.
            return Convert.ChangeType(xmlElement.InnerText, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Set once in the constructor; Deserialize converts to this and not to its objectType
        /// argument.
        /// </summary>
        private Type type;
    }
}
