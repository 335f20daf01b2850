/*
 * Exception for failures to build an archive. It offers the standard constructor set, including
 * the protected serialization constructor that a [Serializable] exception needs.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	[Serializable]
	public class CompressingException : Exception
	{
		public CompressingException()
		{
		}

		public CompressingException(string message) : base(message)
		{
		}

		public CompressingException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected CompressingException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
