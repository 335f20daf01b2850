/*
 * Contract for converting an object to and from an XmlElement. Both directions receive the
 * ObjectXmlSerializers collection, so nested values can be handed to other serializers.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public abstract class ObjectXmlSerializer
    {
        public abstract void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers);
        public abstract object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType);
    }
}
