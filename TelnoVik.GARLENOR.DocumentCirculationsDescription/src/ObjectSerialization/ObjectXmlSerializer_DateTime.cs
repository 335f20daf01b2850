using System;
using System.Globalization;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	/// <summary>
	/// Сериализация DateTime-ов с точностью до секунд
	/// </summary>
	public class ObjectXmlSerializer_DateTime : ObjectXmlSerializer
	{
		/// <summary>
		/// <see cref="ObjectXmlSerializer.Serialize(XmlElement, object, ObjectXmlSerializers)"/>
		/// </summary>
		public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
		{
			// Milliseconds and DateTimeKind are not written, so a value read back can differ by up
			// to a second. The invariant culture keeps ':' as the time separator on any machine.
			xmlElement.InnerText = ((DateTime)obj).ToString("yyyy.MM.dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// <see cref="ObjectXmlSerializer.Deserialize"/>
		/// </summary>
		public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
		{
			// The text must match the format exactly: four-digit year, dots, then 24-hour time.
			// Anything else throws FormatException. The result has Kind Unspecified.
			return DateTime.ParseExact(xmlElement.InnerText, "yyyy.MM.dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
		}
	}

	/// <summary>
	/// Создает сериализаторы объектов DateTime
	/// </summary>
	internal class ObjectXmlSerializerFactory_DateTime : ObjectXmlSerializerFactory
	{
		/// <summary>
		/// <see cref="ObjectXmlSerializerFactory.Create"/>
		/// </summary>
		public override ObjectXmlSerializer Create(Type type)
		{
			// Requires an exact type match. Other date types get no serializer from this factory.
			if (type.Equals(typeof(DateTime)))
			{
				return new ObjectXmlSerializer_DateTime();
			}
			return null;
		}
	}
}
