using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	/// <summary>
	/// Атрибут серализатора полей типа массива
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ArraySerializerAttribute : SerializerAttribute
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="serializedItemName">Имя тэга, по которому будет определяться элемент массива</param>
		/// <param name="elementType">Тип элемента массива</param>
		public ArraySerializerAttribute(string serializedItemName, Type elementType)
			:
			base(typeof(ObjectXmlSerializer_Array))
		{
			this.serializedItemName = serializedItemName;
			this.elementType = elementType;
		}

		/// <summary>
		/// <see cref="SerializerAttribute"/>
		/// </summary>
		/// <returns>Созданный сериализатор</returns>
		public override ObjectXmlSerializer CreateSerializer()
		{
			// The type passed to the base constructor is used only by the base CreateSerializer.
			// This override builds the array serializer itself from the element type and the item
			// tag name.
			return new ObjectXmlSerializer_Array(elementType, serializedItemName);
		}

		private readonly Type elementType;
		private readonly string serializedItemName;
	}
}
