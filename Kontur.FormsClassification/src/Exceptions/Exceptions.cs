/*
 * Declares exceptions for invalid form identifiers and for forms the FS format does not cover;
 * each composes its message from the values it is given.
 */
using System;
using System.Runtime.Serialization;

namespace Kontur.FormsClassification.Exceptions
{
	[Serializable]
	public class InvalidGFVException : Exception
	{
		public InvalidGFVException(int gfv, string message)
			: base($"Invalid GFV: {gfv}. {message}")
		{
		}
	}

	[Serializable]
	public class FSDoesntSupportException : Exception
	{
		/// <summary>
		/// Builds its message by looking up the form name through classification, so gfv must be
		/// resolvable there when the exception is created.
		/// </summary>
		public FSDoesntSupportException(int gfv, IClassification classification)
			: base($"{gfv}-{classification.GetForm(gfv).Name}\r\nFS doesn't support form")
		{
		}

		public FSDoesntSupportException(string message, int gfv, IClassification classification)
			: base($"{message}\n{gfv}-{classification.GetForm(gfv).Name}\r\nFS doesn't support form")
		{
		}
	}

	[Serializable]
	public class FormWithoutGfvException : InvalidOperationException
	{
		public FormWithoutGfvException(string message)
			: base(message)
        {
		}

		protected FormWithoutGfvException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
