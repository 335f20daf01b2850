/*
 * Serializes an array as one child element per element, each named with the item name given to the
 * constructor, and rebuilds an array of the configured element type from such children. When
 * writing, each child's serializer is chosen from the element's runtime type. When reading, the
 * declared element type's serializer is used for every child.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	public class ObjectXmlSerializer_Array : ObjectXmlSerializer
	{
		public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
		{
			#region U
			foreach(object item in (Array)obj)
			{
				XmlElement element = xmlElement.OwnerDocument.CreateElement(serializedItemName);
				xmlElement.AppendChild(element);
				// Elements must be non-null, because each one's runtime type chooses its
				// serializer.
				ObjectXmlSerializer itemObjectSerializer = objectXmlSerializers.GetObjectSerializer(item.GetType());
				itemObjectSerializer.Serialize(element, item, objectXmlSerializers);
			}
			#endregion
		}
		public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
		{
			#region U
			// Selects only direct children with the item name. For example, two item children give
			// an array of length 2, and none gives an empty array.
			XmlNodeList subNodes = xmlElement.SelectNodes(serializedItemName);
			int itemsCount = subNodes.Count;
			Array result = Array.CreateInstance(elementType, itemsCount);
			for(int i = 0; i < itemsCount; i++)
			{
				XmlElement subElement = (XmlElement)subNodes.Item(i);
				object item = objectXmlSerializers.GetObjectSerializer(elementType).Deserialize(subElement, objectXmlSerializers, parentObject, elementType);
				result.SetValue(item, i);
			}
			return result;
			#endregion
		}

		public ObjectXmlSerializer_Array(Type elementType, string serializedItemName)
		{
			this.elementType = elementType;
			this.serializedItemName = serializedItemName;
		}

		#region data
		private readonly Type elementType;
		private readonly string serializedItemName;
		#endregion
	}
}
