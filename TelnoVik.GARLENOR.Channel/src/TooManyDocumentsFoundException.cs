/*
 * Defines an exception type that carries only a message and an optional inner exception, with each
 * constructor passing them straight to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Channel
{
    [Serializable]
    public class TooManyDocumentsFoundException : Exception
    {
        public TooManyDocumentsFoundException()
        {
        }

        public TooManyDocumentsFoundException(string message) : base(message)
        {
        }

        public TooManyDocumentsFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Called during deserialization; the base class restores the stored fields.
        /// </summary>
        protected TooManyDocumentsFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
