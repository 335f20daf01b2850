/*
 * Simplest error source, holding only a description, and the base of the richer string-based
 * sources. Its constructors take the description as a string, from an XML attribute's value or
 * from an element's text. SerializeInternalData writes it as the source element's own text.
 */
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;


namespace TelnoVik.GARLENOR.DOM
{
	public class StringErrorSource : ErrorSource
	{
		public StringErrorSource(XmlAttribute errorSourceAttribute)
			: this(Maybe.Return(errorSourceAttribute, a => a.Value))
		{
		}

		public StringErrorSource(XmlElement errorSourceElement)
			: this(Maybe.Return(errorSourceElement, e => e.InnerText))
		{
		}

		public StringErrorSource(string description)
		{
			Description = description;
		}

		public StringErrorSource()
		{
		}

		public string Description { get; set; }

		public override void Visit(IVisitor visitor)
		{
			// Overload resolution happens at compile time with this typed as StringErrorSource, so
			// subclasses that inherit this method land on this overload.
			visitor.VisitErrorSource(this);
		}

		#region Equality members

		public override bool Equals(object obj)
		{
			if(ReferenceEquals(null, obj)) return false;
			if(ReferenceEquals(this, obj)) return true;
			StringErrorSource valueObject = obj as StringErrorSource;
			return (valueObject != null) && Equals(valueObject);
		}

		public bool Equals(StringErrorSource other)
		{
			if(ReferenceEquals(null, other)) return false;
			if(ReferenceEquals(this, other)) return true;
			// Descriptions are compared with object.Equals, so two null descriptions count as
			// equal.
			return Equals(other.Description, Description);
		}

		public override int GetHashCode()
		{
			return Description == null ? 0 : Description.GetHashCode();
		}

		public static bool operator ==(StringErrorSource left, StringErrorSource right)
		{
			// object.Equals dispatches to the virtual Equals(object), so a subclass override also
			// applies to == and !=.
			return Equals(left, right);
		}

		public static bool operator !=(StringErrorSource left, StringErrorSource right)
		{
			return !Equals(left, right);
		}

		#endregion

		protected override void SerializeInternalData(XmlElement parentElement)
		{
			// The subclasses write child elements, but here the description becomes the source
			// element's own text.
			parentElement.InnerText = Description;
		}
	}
}
