/*
 * Plain exception type with no data beyond message and inner exception; being Serializable, it
 * keeps the protected SerializationInfo constructor used when it is deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Channel
{
    [Serializable]
    public class DocumentNotFoundException : Exception
    {
        public DocumentNotFoundException()
        {
        }

        public DocumentNotFoundException(string message) : base(message)
        {
        }

        public DocumentNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DocumentNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
