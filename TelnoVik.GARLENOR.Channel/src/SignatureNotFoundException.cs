/*
 * Declares an exception type with no state of its own; each constructor forwards its arguments
 * unchanged to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Channel
{
    [Serializable]
    public class SignatureNotFoundException : Exception
    {
        public SignatureNotFoundException()
        {
        }

        public SignatureNotFoundException(string message) : base(message)
        {
        }

        public SignatureNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception during deserialization, paired with the Serializable attribute
        /// above.
        /// </summary>
        protected SignatureNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
