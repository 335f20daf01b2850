/*
 * Base of every error source. Serialize creates a source element, sets its type attribute to the
 * concrete class's full name, then lets the subclass fill in its data through
 * SerializeInternalData. Deserialize resolves that attribute back to a class through reflection
 * and calls the class's constructor that takes the XML element. Unresolvable or unsuitable types
 * fall back to UnknownErrorSource. IVisitor and the abstract Visit give callers double dispatch
 * over the concrete source classes.
 */
using System;
using System.Xml;


namespace TelnoVik.GARLENOR.DOM
{
	public abstract class ErrorSource
	{
		public abstract void Visit(IVisitor visitor);

		/// <summary>
		/// Возвращает тип источника ошибки с возможностью непосредственного сравнения.
		/// </summary>
		/// <value><code>StringType</code> - ошибка в формуле.<br/>
		/// <code>EditorType</code> - ошибка в интерфейсе редактора.
		/// <code>InnerDataType</code> - ошибка в инстанциации.<br/>
		/// <code>FileLineType</code> - ошибка файла данных.<br/>
		/// <code>PayerRequisitesType</code> - ошибка заполнения реквизитов плательщика декларации.<br/>
		/// <code>TaxPayerType</code> - ошибка заполнения реквизитов налогоплательщика декларации.<br/>
		/// <code>FileElementType</code> - ошибка файла сборки<br/>
		/// <code>UnknownErrorSourceType</code> - неизвестная ошибка.</value>
		public static Type StringType { get { return typeof(StringErrorSource); } }
		public static Type EditorType { get { return typeof(EditorErrorSource); } }
		public static Type InnerDataType { get { return typeof(InnerDataErrorSource); } }
		public static Type FileLineType { get { return typeof(FileLineErrorSource); } }
		public static Type PayerRequisitesType { get { return typeof(PayerRequisitesErrorSource); } }
		public static Type FormRequisitesType { get { return typeof(FormRequisitesErrorSource); } }
		public static Type FormActivitiesType { get { return typeof(FormActivitiesErrorSource); } }
		public static Type TaxPayerType { get { return typeof(TaxPayerErrorSource); } }
		public static Type FileElementType { get { return typeof(FileElementErrorSource); } }
		public static Type UnknownErrorSourceType { get { return typeof(UnknownErrorSource); } }

		/// <summary>
		/// Returns a new array on each access, listing ten source types in a fixed order.
		/// </summary>
		public static Type[] AllTypes
		{
			get
			{
				return
					new[]
						{
							StringType, EditorType, InnerDataType, FileLineType, PayerRequisitesType, FormActivitiesType, FormRequisitesType, TaxPayerType, FileElementType, UnknownErrorSourceType
						};
			}
		}

		public void Serialize(XmlElement parentElement)
		{
			// Deserialize and GetErrorSourceType read back this element name and type attribute,
			// so renaming either stops previously saved logs from loading.
			XmlElement element = CreateChildElement(parentElement, rootElementName);
			element.SetAttribute(typeAttributeName, GetType().FullName);
			SerializeInternalData(element);
		}

		/// <summary>
		/// Выполняет десериализацию источника ошибки.
		/// </summary>
		/// <param name="errorSourceElement">Xml-элемент источника ошибки, полученный вызовом метода <code>Serialize</code></param>
		/// <returns>Объект истоника ошибки или <code>null</code>, если входной элемент не соответствует ни одному классу источников.</returns>
		public static ErrorSource Deserialize(XmlElement errorSourceElement)
		{
			// Activator.CreateInstance needs the resolved class to have a public constructor
			// taking the element, as the XmlElement constructors of the string-based sources do;
			// without one it throws.
			return errorSourceElement.Name == rootElementName ? (ErrorSource) Activator.CreateInstance(GetErrorSourceType(errorSourceElement), errorSourceElement) : null;
		}

		protected static XmlElement CreateChildElement(XmlNode parent, string name)
		{
			// An XmlDocument has no OwnerDocument, so the parent itself is used when the parent is
			// the document.
			XmlDocument document = parent.OwnerDocument ?? parent as XmlDocument;
			XmlElement element = document.CreateElement(name);
			parent.AppendChild(element);
			return element;
		}


		private static Type GetErrorSourceType(XmlElement errorSourceElement)
		{
			try
			{
				// Type.GetType with a name that is not assembly-qualified searches only the
				// calling assembly and mscorlib, so a class from another assembly resolves to
				// null. Null, abstract types and types not derived from ErrorSource all fall back
				// to UnknownErrorSourceType.
				Type type = Type.GetType(errorSourceElement.GetAttribute(typeAttributeName));
				return type != null && !type.IsAbstract && typeof(ErrorSource).IsAssignableFrom(type) ? type : UnknownErrorSourceType;
			}
			catch(TypeLoadException)
			{
				return UnknownErrorSourceType;
			}
		}

		protected const string typeAttributeName = "type";
		private const string rootElementName = "source";

		protected abstract void SerializeInternalData(XmlElement parentElement);

		/// <summary>
		/// Has overloads for seven source classes. A subclass that inherits Visit, such as
		/// EditorErrorSource from StringErrorSource, reaches the overload for its base class.
		/// </summary>
		public interface IVisitor
		{
			void VisitErrorSource(StringErrorSource stringErrorSource);
			void VisitErrorSource(InnerDataErrorSource innerDataErrorSource);
			void VisitErrorSource(FileLineErrorSource fileLineErrorSource);
			void VisitErrorSource(PayerRequisitesErrorSource payerRequisitesErrorSource);
			void VisitErrorSource(FormRequisitesErrorSource formRequisitesErrorSource);
			void VisitErrorSource(FormActivitiesErrorSource formActivitiesErrorSource);
			void VisitErrorSource(TaxPayerErrorSource taxPayerErrorSource);
		}
	}
}
