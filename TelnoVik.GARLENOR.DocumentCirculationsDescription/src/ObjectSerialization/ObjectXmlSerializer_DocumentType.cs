/*
 * Writes a DocumentType as just two names, its circulation type name and its own name, and reads
 * it back by looking both names up through DCTypes, so the content type and flags come from that
 * lookup, not from the XML. The factory hands this serializer out for DocumentType and for any
 * type derived from it.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public class ObjectXmlSerializer_DocumentType : ObjectXmlSerializer
    {
        public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
        {
            DocumentType documentType = (DocumentType)obj;
            XmlDocument ownerDocument = xmlElement.OwnerDocument;
            
            XmlElement documentCirculationTypeNameElement = ownerDocument.CreateElement("documentCirculationTypeName");
            xmlElement.AppendChild(documentCirculationTypeNameElement);
            documentCirculationTypeNameElement.InnerText = documentType.DCType.Name;
            
            XmlElement documentTypeNameElement = ownerDocument.CreateElement("documentTypeName");
            xmlElement.AppendChild(documentTypeNameElement);
            documentTypeNameElement.InnerText = documentType.Name;
        }

        public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
        {
            // SelectSingleNode returns null when a child is missing, so input lacking either
            // element fails here with a NullReferenceException.
            string documentCirculationTypeName = xmlElement.SelectSingleNode("documentCirculationTypeName").InnerText;
            string documentTypeName = xmlElement.SelectSingleNode("documentTypeName").InnerText;
            return DCTypes.GetDCType(documentCirculationTypeName).GetDocumentType(documentTypeName);
        }
    }

    internal class ObjectXmlSerializerFactory_DocumentType : ObjectXmlSerializerFactory
    {
        public override ObjectXmlSerializer Create(Type type)
        {
            if (typeof(DocumentType).IsAssignableFrom(type))
                return new ObjectXmlSerializer_DocumentType();
            // Null tells ObjectXmlSerializers to try the next factory.
            return null;
        }
    }
}
