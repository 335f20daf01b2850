/*
 * Writes a Guid as its default hyphenated text, 32 hex digits in groups of 8-4-4-4-12. It reads
 * the value back with the Guid string constructor, which throws a FormatException on malformed
 * text.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public class ObjectXmlSerializer_Guid : ObjectXmlSerializer
    {
        public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
        {
            xmlElement.InnerText = ((Guid)obj).ToString();
        }

        public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
        {
            return new Guid(xmlElement.InnerText);
        }
    }
}
