/*
 * Raised when text cannot be converted to a type's object value; it carries only a message.
 */
using System;

namespace TelnoVik.GARLENOR.DOM
{
	public class TypeMismatchException : ApplicationException
	{
		public TypeMismatchException(string description) : base(description)
		{
		}
	}
}
