/*
 * Serializes any IList as "item" children and reads such children back into an ArrayList. Every
 * item goes through the one element serializer supplied at construction, not one chosen by runtime
 * type.
 */
using System;
using System.Collections;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	public class ObjectXmlSerializer_IListAsArrayList : ObjectXmlSerializer
	{
		public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
		{
			#region U
			foreach(object obj0 in (IList)obj)
			{
				XmlElement x = xmlElement.OwnerDocument.CreateElement("item");
				xmlElement.AppendChild(x);
				elementSerializer.Serialize(x, obj0, objectXmlSerializers);
			}
			#endregion
		}

		public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
		{
			#region U
			// The result is always an ArrayList, whatever objectType asks for. For example, three
			// item children yield an ArrayList of three deserialized elements, in document order.
			ArrayList list = new ArrayList();
			foreach(XmlElement element in xmlElement.SelectNodes("item"))
			{
				list.Add(elementSerializer.Deserialize(element, objectXmlSerializers, parentObject, elementType));
			}
			return list;
			#endregion
		}

		public ObjectXmlSerializer_IListAsArrayList(ObjectXmlSerializer elementSerializer, Type elementType)
		{
			this.elementSerializer = elementSerializer;
			this.elementType = elementType;
		}

		#region data
		private ObjectXmlSerializer elementSerializer;
		private Type elementType;
		#endregion
	}
}
