using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    /// <summary>
    /// Target type is fixed at construction. Deserialize uses it and ignores the objectType it is
    /// passed.
    /// </summary>
    public class ObjectXmlSerializer_ValueType : ObjectXmlSerializer
    {
        public ObjectXmlSerializer_ValueType(Type type)
        {
            this.type = type;
        }

        public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
        {
            xmlElement.InnerText = Convert.ToString(obj);
        }

        public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
        {
            // Parses with the current culture, as Serialize writes with it, so values round-trip
            // only under matching culture settings.
            return Convert.ChangeType(xmlElement.InnerText, type);
        }

        private Type type;
    }
}
