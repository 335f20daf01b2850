using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    /// <summary>
    /// Thrown when an object cannot be written, for example when no serializer accepts its type.
    /// </summary>
    [Serializable]
    public class ObjectSerializationException : Exception
    {
        public ObjectSerializationException(string message) : base(message)
        {
        }

        protected ObjectSerializationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
