/*
 * Writes a DateTime as invariant sortable text with no fraction or offset, and reads it back with
 * the same exact format.
 */
using System;
using System.Globalization;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public class ObjectXmlSerializer_DateTime_SFormat : ObjectXmlSerializer
    {
        public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
        {
            xmlElement.InnerText = ((DateTime)obj).ToString("s", DateTimeFormatInfo.InvariantInfo);
        }

        public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
        {
            // Milliseconds and Kind are lost on the round trip, and text in any other layout
            // throws a FormatException.
            return DateTime.ParseExact(xmlElement.InnerText, "s", DateTimeFormatInfo.InvariantInfo);
        }
    }
}
