/*
 * Wraps the two-value InnerErrorLevel enum in a class that adds value equality, case-insensitive
 * text parsing, and static Error and Warning accessors.
 */
using System;
using System.Linq;


namespace TelnoVik.GARLENOR.DOM
{
	/// <summary>
	/// Уровень проблемности ошибки.
	/// </summary>
	public class ErrorLevel
	{
		public enum InnerErrorLevel
		{
			Error = 0,
			Warning
		}

		public InnerErrorLevel Value { get; set; }

		/// <summary>
		/// Each access returns a new instance, so compare levels with == or Equals, never with
		/// ReferenceEquals.
		/// </summary>
		public static ErrorLevel Error
		{
			get { return new ErrorLevel {Value = InnerErrorLevel.Error}; }
		}

		public static ErrorLevel Warning
		{
			get { return new ErrorLevel {Value = InnerErrorLevel.Warning}; }
		}


		public static string[] GetNames()
		{
			return Enum.GetNames(typeof (InnerErrorLevel));
		}

		/// <summary>
		/// Example: warning becomes Warning and an empty string becomes Error. The text 1 is
		/// refused by AllowValue, even though Enum.Parse alone would accept it, so it throws
		/// FormatException.
		/// </summary>
		public static ErrorLevel Parse(string levelString)
		{
			if(!AllowValue(levelString)) throw new FormatException("Requested value " + levelString + " was not found.");
			return levelString != "" ? new ErrorLevel {Value = (InnerErrorLevel) Enum.Parse(typeof (InnerErrorLevel), levelString, true)} : Error;
		}

		public static bool AllowValue(string levelString)
		{
			// Names match case-insensitively. levelString must be non-null;
			// XmlElement.GetAttribute supplies an empty string, not null, for a missing attribute.
			return levelString == "" || Enum.GetNames(typeof (InnerErrorLevel)).Any(levelName => levelName.ToLower() == levelString.ToLower());
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ErrorLevel);
		}

		public bool Equals(ErrorLevel other)
		{
			if(ReferenceEquals(null, other)) return false;
			return ReferenceEquals(this, other) || Value == other.Value;
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public static bool operator ==(ErrorLevel left, ErrorLevel right)
		{
			// Two null operands are equal. Otherwise Equals handles a null right side by returning
			// false.
			if(ReferenceEquals(null, left)) return ReferenceEquals(null, right);
			return left.Equals(right);
		}

		public static bool operator !=(ErrorLevel left, ErrorLevel right)
		{
			return !(left == right);
		}
	}
}
