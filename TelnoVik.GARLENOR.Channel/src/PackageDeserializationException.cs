/*
 * Declares a serializable exception type that carries an optional message and inner exception
 * through the usual Exception constructor set.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Channel
{
    [Serializable]
    public class PackageDeserializationException : Exception
    {
        public PackageDeserializationException()
        {
        }

        public PackageDeserializationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The inner exception preserves the original failure beneath this one.
        /// </summary>
        public PackageDeserializationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Formatter-based serialization calls this to rebuild the exception from serialized data.
        /// </summary>
        protected PackageDeserializationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
