/*
 * Base exception for the object serialization code: ObjectTypeNotFoundException derives from it,
 * so one catch of this type handles both.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    [Serializable]
    public class ObjectDeserializationException : Exception
    {
        public ObjectDeserializationException()
        {
        }

        public ObjectDeserializationException(string message) : base(message)
        {
        }

        public ObjectDeserializationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that restores message and inner exception, matching
        /// [Serializable].
        /// </summary>
        protected ObjectDeserializationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
