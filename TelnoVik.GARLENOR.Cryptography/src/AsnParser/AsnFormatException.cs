/*
 * Signals malformed ASN.1 input; it derives from FormatException, so handlers for format errors
 * also catch it, and constructors taking no message use a fixed Russian default text.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
	[Serializable]
    public class AsnFormatException : FormatException
    {
		private const string defaultMessage = "Неверный формат ASN.1";

        public AsnFormatException() : this(defaultMessage)
        {
        }

        public AsnFormatException(string message) : base(message)
        {
        }

        /// <summary>
        /// Together with [Serializable], this constructor lets the exception be rebuilt from
        /// serialized data.
        /// </summary>
        public AsnFormatException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public AsnFormatException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Wraps another exception as the cause but keeps the default message.
        /// </summary>
        public AsnFormatException(Exception innerException) : base(defaultMessage, innerException)
        {
        }
    }
}
