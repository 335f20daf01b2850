/*
 * Turns objects into UTF-8 XML bytes and back. Serialization picks a type-specific serializer from
 * ObjectXmlSerializers and writes into a root element that by default records the object's type
 * and assembly name, then prepends an XML declaration. Deserialization loads the bytes, takes the
 * type from that attribute or from the caller, and hands the root element to the matching
 * serializer.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public class ObjectSerializer
    {
        /// <summary>
        /// With no extra factories, only the built-in ones in ObjectXmlSerializers apply.
        /// </summary>
        public ObjectSerializer() : this(new ObjectXmlSerializerFactory[] {})
        {
        }

        protected ObjectSerializer(ObjectXmlSerializerFactory[] userFactories)
        {
            objectXmlSerializers = new ObjectXmlSerializers(userFactories);
        }

        public byte[] Serialize(object obj)
        {
            return SerializeXmlDocument(SerializeXml(obj));
        }

        public byte[] Serialize(object obj, string rootName)
        {
            return SerializeXmlDocument(SerializeXml(obj, rootName));
        }

        /// <summary>
        /// Omits the objectType attribute, so the bytes can only be read back with the Deserialize
        /// overload that takes a Type.
        /// </summary>
        public byte[] SerializeWithoutObjectType(object obj, string rootName)
        {
            return SerializeXmlDocument(SerializeXml(obj, rootName, false));
        }

        public object Deserialize(byte[] binaryData)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the input
            // refers to.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(new MemoryStream(binaryData));
            return DeserializeXml(xmlDocument.DocumentElement);
        }

        public object Deserialize(byte[] binaryData, Type objectType)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(new MemoryStream(binaryData));
            return DeserializeXml(xmlDocument.DocumentElement, objectType);
        }

        public XmlDocument SerializeXml(object obj)
        {
            return SerializeXml(obj, "data");
        }

        public XmlDocument SerializeXml(object obj, string rootName)
        {
            return SerializeXml(obj, rootName, true);
        }

        public object DeserializeXml(XmlElement xmlElement)
        {
            // GetAttribute returns an empty string when the attribute is missing, hence the check
            // against "". Input written by SerializeXml holds a value shaped like
            // "Namespace.Class, AssemblyName", which Type.GetType either resolves or answers with
            // null.
            string objectTypeName = xmlElement.GetAttribute(objectTypeAttributeName);
            if (objectTypeName == "")
                throw new ObjectTypeNotFoundException(string.Format("В сериализованном представлении объекта отсутствует информация о типе"));
            Type objectType = Type.GetType(objectTypeName);
            if (objectType == null)
                throw new ObjectTypeNotFoundException(string.Format("Не удалось найти класс с именем '{0}', указанный в сериализованном представлении объекта", objectTypeName));
            // The inherit argument is false, so a subclass must carry Deserializable itself; a
            // marked base class does not make it eligible.
            if (objectType.GetCustomAttributes(typeof(DeserializableAttribute), false).Length == 0)
                throw new ObjectTypeNotFoundException(string.Format("Объект типа '{0}' не может быть десериализован (необходимо указать атрибут Deserializable)", objectType));
            return DeserializeXml(xmlElement, objectType);
        }

        /// <summary>
        /// Skips the type and attribute checks and passes a null parent object, so any type that
        /// some factory accepts can be read this way.
        /// </summary>
        public object DeserializeXml(XmlElement xmlElement, Type objectType)
        {
            return objectXmlSerializers.GetObjectSerializer(objectType).Deserialize(xmlElement, objectXmlSerializers, null, objectType);
        }

        private XmlDocument SerializeXml(object obj, string rootName, bool withObjectType)
        {
            // A null obj throws here, before any XML is built.
            Type objectType = obj.GetType();
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement rootElement = xmlDocument.CreateElement(rootName);
            if (withObjectType)
                rootElement.SetAttribute(objectTypeAttributeName, String.Format("{0}, {1}", objectType.FullName, objectType.Assembly.GetName().Name));
            xmlDocument.AppendChild(rootElement);
            objectXmlSerializers.GetObjectSerializer(objectType).Serialize(rootElement, obj, objectXmlSerializers);
            return xmlDocument;
        }

        private static byte[] SerializeXmlDocument(XmlDocument xmlDocument)
        {
            // InsertAfter with a null reference node puts the declaration at the very start, ahead
            // of the root; Save then writes in the UTF-8 encoding that the declaration names.
            xmlDocument.InsertAfter(xmlDocument.CreateXmlDeclaration("1.0", Encoding.UTF8.WebName, null), null);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                xmlDocument.Save(memoryStream);
                return memoryStream.ToArray();
            }
        }

        private ObjectXmlSerializers objectXmlSerializers;
        internal const string objectTypeAttributeName = "objectType";
    }
}
