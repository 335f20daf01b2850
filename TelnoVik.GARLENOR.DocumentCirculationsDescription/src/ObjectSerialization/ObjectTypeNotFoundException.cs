/*
 * Narrower exception that derives from ObjectDeserializationException, so a handler can catch it
 * alone or take it through the base type; it adds no data of its own.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    [Serializable]
    public class ObjectTypeNotFoundException : ObjectDeserializationException
    {
        public ObjectTypeNotFoundException()
        {
        }

        public ObjectTypeNotFoundException(string message) : base(message)
        {
        }

        public ObjectTypeNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ObjectTypeNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
