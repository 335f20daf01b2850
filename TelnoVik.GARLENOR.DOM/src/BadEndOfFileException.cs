/*
 * Internal exception that only passes a message to Exception.
 */
using System;

namespace TelnoVik.GARLENOR.DOM
{
	internal class BadEndOfFileException : Exception
	{
		public BadEndOfFileException(String message)
			: base(message)
		{}
	}
}
