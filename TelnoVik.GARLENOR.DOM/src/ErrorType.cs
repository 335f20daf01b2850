/*
 * ErrorType wraps an InnerErrorType value in a class whose equality and hash code depend only on
 * that value. Its static properties and Parse all hand out fresh instances. Parse maps a name,
 * ignoring case, to a value, and maps an empty string to Unknown. GroupByLevel takes a collection
 * of errors and splits it into one group per type in ErrorSource.AllTypes, using the exact runtime
 * type of each error's Source, and counts the errors it places as it goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.DOM
{
	public class ErrorType
	{
		public enum InnerErrorType
		{
			Unknown,
			Schema,
			Control,
			CrossCheck,
			Sppfd,
			CrossCheckReport,
			CrossCheckReportCert,
			CrossCheckWarrant,
			CrossCheckWarrantCert
		}

		public InnerErrorType Value { get; set; }

		/// <summary>
		/// Each getter builds a new instance, so compare with == or Equals, which compare Value,
		/// never with ReferenceEquals.
		/// </summary>
		public static ErrorType Schema
		{
			get { return new ErrorType {Value = InnerErrorType.Schema}; }
		}

		public static ErrorType Control
		{
			get { return new ErrorType {Value = InnerErrorType.Control}; }
		}

		public static ErrorType CrossCheck
		{
			get { return new ErrorType {Value = InnerErrorType.CrossCheck}; }
		}

		public static ErrorType CrossCheckWarrant
		{
			get { return new ErrorType {Value = InnerErrorType.CrossCheckWarrant}; }
		}

		public static ErrorType CrossCheckWarrantCert
		{
			get { return new ErrorType {Value = InnerErrorType.CrossCheckWarrantCert}; }
		}

		public static ErrorType CrossCheckReport
		{
			get { return new ErrorType { Value = InnerErrorType.CrossCheckReport }; }
		}

		public static ErrorType CrossCheckReportCert
		{
			get { return new ErrorType { Value = InnerErrorType.CrossCheckReportCert }; }
		}

		public static ErrorType Sppfd
		{
			get { return new ErrorType {Value = InnerErrorType.Sppfd}; }
		}

		public static string[] GetNames()
		{
			return Enum.GetNames(typeof(InnerErrorType));
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ErrorType);
		}

		public bool Equals(ErrorType other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			return Value == other.Value;
		}

		public static bool operator ==(ErrorType left, ErrorType right)
		{
			// Two nulls are equal; a null left side with a non-null right side is not.
			if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);
			return left.Equals(right);
		}

		public static bool operator !=(ErrorType left, ErrorType right)
		{
			return !(left == right);
		}

		public static ErrorType Parse(string typeString)
		{
			// AllowValue accepts only names, so a numeric string such as "1" is rejected here even
			// though Enum.Parse alone would take it.
			if (!AllowValue(typeString))
				throw new FormatException("Requested value " + typeString + " was not found.");
			// The ignoreCase flag lets "crosscheck" parse to CrossCheck, matching the lowercase
			// comparison in AllowValue.
			return typeString != ""
				? new ErrorType {Value = (InnerErrorType) Enum.Parse(typeof (InnerErrorType), typeString, true)}
				: new ErrorType{Value = InnerErrorType.Unknown};
		}

		public static bool AllowValue(string typeString)
		{
			// Both sides are lowercased, so "SCHEMA" and "schema" both pass.
			return typeString == "" || Enum.GetNames(typeof(InnerErrorType)).Any(levelName => levelName.ToLower() == typeString.ToLower());
		}
	}

	public class GroupByLevel
	{
		/// <summary>
		/// Holds one entry per type in ErrorSource.AllTypes, so the indexer throws
		/// KeyNotFoundException for any other type.
		/// </summary>
		private readonly Dictionary<Type, GroupBySourceType> dictionary = new Dictionary<Type, GroupBySourceType>();

		public GroupByLevel(ErrorLevel errorLevel, ICollection<Error> errors)
		{
			ErrorLevel = errorLevel;
			// A type listed twice in AllTypes would make Add throw ArgumentException.
			foreach (var errorSourceType in ErrorSource.AllTypes)
				dictionary.Add(errorSourceType, CreateErrorSourceGroup(errorSourceType, errors));
		}

		public ErrorLevel ErrorLevel { get; private set; }

		public GroupBySourceType this[Type errorSourceType]
		{
			get { return dictionary[errorSourceType]; }
		}

		public int Count { get; private set; }

		GroupBySourceType CreateErrorSourceGroup(Type errorSourceType, IEnumerable<Error> errors)
		{
			// The match is on the exact type, so an error whose Source is a subclass of a listed
			// type lands in no group and is left out of Count.
			var filtered = new List<Error>(errors.Where(e => e.Source.GetType() == errorSourceType));
			// Count grows while the dictionary is filled, so it ends up as the number of errors
			// placed in some group, not the size of the input.
			Count += filtered.Count;
			return new GroupBySourceType(errorSourceType, filtered);
		}
	}
}
