using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	/// <summary>
	/// Кодкэмп:Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)
	/// <br/>Сериализатор типа подписи
	/// </summary>
	public class ObjectXmlSerializer_SignatureType : ObjectXmlSerializer
	{
		/// <summary>
		/// <see cref="ObjectXmlSerializer.Serialize(XmlElement, object, ObjectXmlSerializers)"/>
		/// </summary>
		public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
		{
			// Writes the Name, which GetSignatureType accepts directly when reading back.
			xmlElement.InnerText = ((SignatureType)obj).Name;
		}

		/// <summary>
		/// <see cref="ObjectXmlSerializer.Deserialize"/>
		/// </summary>
		/// <remarks>
		/// Чтобы получить данные о типе подписи, используется метод, <see cref="SignatureTypes.GetSignatureType"/>
		/// </remarks>
		public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
		{
			// Empty text gives Inspection. An unknown name throws SubtypeNotFoundException.
			return SignatureTypes.GetSignatureType(xmlElement.InnerText);
		}
	}

	/// <summary>
	/// Создатель сериализатора типа подписи
	/// </summary>
	internal class ObjectXmlSerializerFactory_SignatureType : ObjectXmlSerializerFactory
	{
		/// <summary>
		/// <see cref="ObjectXmlSerializerFactory.Create"/>
		/// </summary>
		public override ObjectXmlSerializer Create(Type type)
		{
			// Requires an exact type match, so subclasses such as NotShownSignatureType get no
			// serializer from this factory.
			if (type.Equals(typeof (SignatureType)))
			{
				return new ObjectXmlSerializer_SignatureType();
			}
			return null;
		}
	}
}
