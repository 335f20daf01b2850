using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	
	/// <summary>
	/// Сериализация Guid-ов в формате Guid.ToString("N")
	/// </summary>
	public class ObjectXmlSerializer_Guid_NFormat : ObjectXmlSerializer
	{
		/// <summary>
		/// <see cref="ObjectXmlSerializer.Serialize(XmlElement, object, ObjectXmlSerializers)"/>
		/// </summary>
		public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
		{
			// The N format writes 32 hex digits with no hyphens or braces.
			xmlElement.InnerText = ((Guid)obj).ToString("N");
		}

		/// <summary>
		/// <see cref="ObjectXmlSerializer.Deserialize"/>
		/// </summary>
		public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
		{
			// The Guid constructor also accepts the other standard formats. Empty or malformed
			// text throws FormatException.
			return new Guid(xmlElement.InnerText);
		}
	}
}
