/*
 * Holds one validation message with its source, level, type, and optional id, tags, justification
 * and success flag, and rebuilds it from an error XML element. Deserialize reads the element's
 * attributes and hands its first child element to ErrorSource.Deserialize to get the source.
 * Equality compares all eight properties by value and requires the exact same runtime type. The ==
 * and != operators route through it, so null operands are handled.
 */
using System;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;


namespace TelnoVik.GARLENOR.DOM
{
	public class Error
	{
		public Error(string description, ErrorSource source, ErrorLevel level)
			: this(description, source, level, new ErrorType {Value = ErrorType.InnerErrorType.Unknown})
		{
		}

		public Error(string description, ErrorSource source, ErrorLevel level, string id)
			: this(description, source, level, new ErrorType {Value = ErrorType.InnerErrorType.Unknown}, id)
		{
		}

		/// <summary>
		/// A null errorType is replaced by an Unknown type, so Type is non-null right after
		/// construction. The shorter constructors pass Unknown themselves.
		/// </summary>
		public Error(string description, ErrorSource source, ErrorLevel level, ErrorType errorType, string id = null, string tags = null, string justification = null, bool success = false)
		{
			Description = description;
			Source = source;
			Level = level;
			Type = (errorType) ?? new ErrorType {Value = ErrorType.InnerErrorType.Unknown};
			Id = id;
			Tags = tags;
			Justification = justification;
			Success = success;
		}

		/// <summary>
		/// Описание ошибки.
		/// </summary>
		/// <value>Однострочное описание ошибки.</value>
		public string Description { get; set; }

		/// <summary>
		/// Обоснование того, почему ошибка добавлена в лог.
		/// </summary>
		/// <value>Короткое описаниее ошибки.</value>
		public string Justification { get; set; }

		/// <summary>
		/// Источник ошибки.
		/// </summary>
		/// <value>Источник ошибки.</value>
		public ErrorSource Source { get; set; }

		/// <summary>
		/// Уровень проблемности ошибки.
		/// </summary>
		/// <value>Ошибка или предупреждение.</value>
		public ErrorLevel Level { get; set; }

		/// <summary>
		/// Тип ошибки, в терминах которого она возникла.
		/// </summary>
		/// <value>Тип ошибки.</value>
		public ErrorType Type { get; set; }

		/// <summary>
		/// Уникальный идентификатор ошибки.
		/// </summary>
		/// <value>Уникальный идентификатор.</value>
		public string Id { get; set; }

		/// <summary>
		/// Какие-то таги ошибки. Формат не определен.
		/// </summary>
		/// <value>Таги.</value>
		public string Tags { get; set; }

		/// <summary>
		/// Статус для отображения.
		/// </summary>
		/// <value>Имеет ли ошибка статус "Выполено"</value>
		public bool Success { get; set; }

		public static Error Deserialize(XmlElement errorElement)
		{
			// An element not named error yields null, and ErrorLog relies on that null to skip
			// foreign elements.
			if(errorElement.Name != "error") return null;
			string description = errorElement.GetAttribute("description");
			ErrorLevel level = ErrorLevel.Parse(errorElement.GetAttribute("level"));
			ErrorType type = ErrorType.Parse(errorElement.GetAttribute("errorType"));
			// XmlElement.GetAttribute gives an empty string for a missing attribute. So id, tags
			// and justification come back as empty strings, not null, and such an error is not
			// equal to one built with nulls.
			string id = errorElement.GetAttribute("id");
			string tags = errorElement.GetAttribute("tags");
			string justification = errorElement.GetAttribute("justification");
			// An absent or empty success attribute means false. Any other text goes to bool.Parse,
			// which accepts True or False in any letter case and throws FormatException otherwise.
			bool success = ParseBool(errorElement.GetAttribute("success"));

			// The first child element of any name becomes the source. ErrorSource.Deserialize
			// gives null for an element not named source.
			return
				Maybe.Return((XmlElement) errorElement.SelectSingleNode("*"), ErrorSource.Deserialize)
					.Return(errorSource => new Error(description, errorSource, level, type, id, tags, justification, success));
		}

		#region Equals

		public override bool Equals(object obj)
		{
			if(ReferenceEquals(null, obj)) return false;
			if(ReferenceEquals(this, obj)) return true;
			// Comparing GetType() instead of casting means an Error never equals an instance of a
			// subclass, from either side.
			if(obj.GetType() != GetType()) return false;
			return Equals((Error) obj);
		}

		protected bool Equals(Error other)
		{
			return
				string.Equals(Description, other.Description)
				&& Equals(Source, other.Source)
				&& Equals(Level, other.Level)
				&& Equals(Type, other.Type)
				&& string.Equals(Id, other.Id)
				&& string.Equals(Tags, other.Tags)
				&& string.Equals(Justification, other.Justification)
				&& Success == other.Success;
		}

		public override int GetHashCode()
		{
			// unchecked lets the repeated multiply by 397 wrap around on overflow instead of
			// throwing when overflow checking is on for the build.
			unchecked
			{
				int hashCode = (Description != null ? Description.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Source != null ? Source.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Level != null ? Level.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Type != null ? Type.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Id != null ? Id.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Tags != null ? Tags.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Justification != null ? Justification.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ Success.GetHashCode();
				return hashCode;
			}
		}


		public static bool operator ==(Error left, Error right)
		{
			// object.Equals returns true for two nulls and false for exactly one null before it
			// calls the virtual Equals.
			return Equals(left, right);
		}

		public static bool operator !=(Error left, Error right)
		{
			return !Equals(left, right);
		}

		#endregion

		private static bool ParseBool(string value, bool defaultValue = false)
		{
			return string.IsNullOrEmpty(value) ? defaultValue : bool.Parse(value);
		}
	}
}
