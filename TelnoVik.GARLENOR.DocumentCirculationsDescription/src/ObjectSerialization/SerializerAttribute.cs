using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	/// <summary>
	/// Атрибут серализаторов полей объектов десериаблов
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializerAttribute : Attribute
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="serializerType">Тип сериализатора</param>
		public SerializerAttribute(Type serializerType)
		{
			this.serializerType = serializerType;
		}

		/// <summary>
		/// Тип сериализатора
		/// </summary>
		public Type Type
		{
			get
			{
				return serializerType;
			}
		}

		/// <summary>
		/// Создаёт сериализатор
		/// </summary>
		/// <returns>Созданный сериализатор</returns>
		public virtual ObjectXmlSerializer CreateSerializer()
		{
			// Each call builds a new serializer instance.
			return CreateSerializerOfType(serializerType);
		}

		/// <summary>
		/// Создаёт сериализатор заданного типа
		/// </summary>
		/// <param name="serializerType">Тип сериализатора</param>
		/// <returns>Созданный сериализатор</returns>
		protected static ObjectXmlSerializer CreateSerializerOfType(Type serializerType)
		{
			// The type is checked first, so a wrong type in the attribute fails with a
			// BadXmlSerializerException that names both classes, not with an invalid cast.
			Type parentType = typeof (ObjectXmlSerializer);
			if (!parentType.IsAssignableFrom(serializerType))
			{
				throw new BadXmlSerializerException(string.Format("Класс '{0}' не является наследником от '{1}'", serializerType, parentType));
			}
			// The serializer type needs a public parameterless constructor, or CreateInstance
			// throws.
			return (ObjectXmlSerializer)Activator.CreateInstance(serializerType);
		}

		private readonly Type serializerType;
	}
}
