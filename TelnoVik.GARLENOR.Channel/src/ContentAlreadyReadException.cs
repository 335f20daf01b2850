/*
 * Exception carrying only a message and an optional inner exception; the protected constructor
 * lets it be rebuilt from serialized data, as the Serializable attribute needs.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Channel
{
    [Serializable]
    public class ContentAlreadyReadException : Exception
    {
        public ContentAlreadyReadException()
        {
        }

        public ContentAlreadyReadException(string message) : base(message)
        {
        }

        public ContentAlreadyReadException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ContentAlreadyReadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
