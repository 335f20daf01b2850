/*
 * Stores a byte array as Base64 text in the element's inner text and decodes it back. The
 * collection, parent and type arguments are ignored.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public class ObjectXmlSerializer_Bytes : ObjectXmlSerializer
    {
        public override void Serialize(System.Xml.XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
        {
            // Example: the bytes 1, 2, 3 become the text AQID.
            xmlElement.InnerText = Convert.ToBase64String((byte[])obj);
        }

        public override object Deserialize(System.Xml.XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
        {
            // Text that is not valid Base64 makes Convert.FromBase64String throw FormatException.
            return Convert.FromBase64String(xmlElement.InnerText);
        }
    }
}
