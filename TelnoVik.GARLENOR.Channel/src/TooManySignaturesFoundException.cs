/*
 * Declares a plain exception type with no added members; its four constructors mirror those of
 * Exception and forward to them.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Channel
{
    [Serializable]
    public class TooManySignaturesFoundException : Exception
    {
        public TooManySignaturesFoundException()
        {
        }

        public TooManySignaturesFoundException(string message) : base(message)
        {
        }

        public TooManySignaturesFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets a serializer rebuild the exception, matching the Serializable attribute.
        /// </summary>
        protected TooManySignaturesFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
