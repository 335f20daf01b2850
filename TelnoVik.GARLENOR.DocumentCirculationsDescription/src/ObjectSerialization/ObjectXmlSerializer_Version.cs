/*
 * Stores a Version as the text of its ToString and parses that text back with the Version
 * constructor; for example Version 2.0 becomes "2.0" and reads back as 2.0.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public class ObjectXmlSerializer_Version : ObjectXmlSerializer
    {
        public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
        {
            xmlElement.InnerText = obj.ToString();
        }

        public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
        {
            // Text that is not a valid version makes the Version constructor throw.
            return new Version(xmlElement.InnerText);
        }
    }

    internal class ObjectXmlSerializerFactory_Version : ObjectXmlSerializerFactory
    {
        public override ObjectXmlSerializer Create(Type type)
        {
            if (type.Equals(typeof (Version)))
                return new ObjectXmlSerializer_Version();
            return null;
        }
    }
}
