using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	/// <summary>
	/// Атрибут серализатора поля объекта-десериабла, содержащего неопределённый интерфейс IList
	/// <br/>В качестве IList будет браться ArrayList с элементами, которые будут получаться в результате сериализации/десериализации элемента источника-коллекции независимым серилизатором
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class IListAsArrayListSerializerAttribute : SerializerAttribute
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="elementSerializerType">Тип серилизатора элемента коллекции</param>
		/// <param name="elementType">Тип элемента коллекции</param>
		public IListAsArrayListSerializerAttribute(Type elementSerializerType, Type elementType)
			:
			base(typeof(ObjectXmlSerializer_IListAsArrayList))
		{
			this.elementSerializerType = elementSerializerType;
			// elementType has no getter. It is only handed on to the list serializer.
			this.elementType = elementType;
		}

		/// <summary>
		/// Тип серилизатора элемента коллекции
		/// </summary>
		public Type ElementSerializerType
		{
			get
			{
				return elementSerializerType;
			}
		}

		/// <summary>
		/// Создаёт сериализатор
		/// </summary>
		/// <returns>Созданный сериализатор</returns>
		public override ObjectXmlSerializer CreateSerializer()
		{
			// The element serializer is built from elementSerializerType, not from the base Type,
			// which is always ObjectXmlSerializer_IListAsArrayList. An element serializer type
			// that does not derive from ObjectXmlSerializer throws BadXmlSerializerException here.
			return new ObjectXmlSerializer_IListAsArrayList(CreateSerializerOfType(elementSerializerType), elementType);
		}

		private readonly Type elementSerializerType;
		private readonly Type elementType;
	}
}
