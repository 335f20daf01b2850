using System;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
	/// <summary>
	/// Создание сериализаторов объектов TransactionType и производных от него
	/// </summary>
	public class ObjectXmlSerializer_TransactionType : ObjectXmlSerializer
	{
		/// <summary>
		/// <see cref="ObjectXmlSerializer.Serialize(XmlElement, object, ObjectXmlSerializers)"/>
		/// </summary>
		/// <remarks>
		/// Объект сериализуется ссылкой на DCType и именем транзакции
		/// </remarks>
		public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
		{
			TransactionType transactionType = (TransactionType) obj;
			// элементы создаются в документе, которому принадлежит переданный элемент
			
			XmlDocument xmlDocument = xmlElement.OwnerDocument;
			
			// These two child element names must stay equal to the ones read back in Deserialize.
			XmlElement dcTypeNameElement = xmlDocument.CreateElement("documentCirculationTypeName");
			xmlElement.AppendChild(dcTypeNameElement);
			// Only the circulation name and the transaction name are stored. No other state of the
			// transaction type is written.
			dcTypeNameElement.InnerText = transactionType.DCType.Name;

			XmlElement transactionTypeNameElement = xmlDocument.CreateElement("transactionTypeName");
			xmlElement.AppendChild(transactionTypeNameElement);
			transactionTypeNameElement.InnerText = transactionType.Name;
		}

		/// <summary>
		/// <see cref="ObjectXmlSerializer.Deserialize"/>
		/// </summary>
		/// <remarks>
		/// Для того, чтобы определить, какой именно DCType нужно использовать, вызывается метод, <see cref="DCTypes.GetDCType"/>
		/// </remarks>
		public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
		{
			// SelectSingleNode returns null when a child element is missing, and reading InnerText
			// then throws NullReferenceException.
			string dcTypeName = xmlElement.SelectSingleNode("documentCirculationTypeName").InnerText;
			string transactionTypeName = xmlElement.SelectSingleNode("transactionTypeName").InnerText;
			
			// The circulation is resolved first because transaction names are looked up within
			// their own circulation.
			DCType dcType = DCTypes.GetDCType(dcTypeName);
			return dcType.GetTransactionType(transactionTypeName);
		}
	}

	/// <summary>
	/// Создает сериализаторы объектов TransactionType и производных от него
	/// </summary>
	internal class ObjectXmlSerializerFactory_TransactionType : ObjectXmlSerializerFactory
	{
		/// <summary>
		/// <see cref="ObjectXmlSerializerFactory.Create"/>
		/// </summary>
		public override ObjectXmlSerializer Create(Type type)
		{
			// IsAssignableFrom also accepts types derived from TransactionType. Returning null
			// means this factory does not handle the type.
			if (typeof(TransactionType).IsAssignableFrom(type))
			{
				return new ObjectXmlSerializer_TransactionType();
			}
			return null;
		}
	}
}
