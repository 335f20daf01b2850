/*
 * Declares an exception class that adds no members to Exception beyond the usual constructors and
 * is marked serializable.
 */
using System;
using System.Runtime.Serialization;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    [Serializable]
    public class BadXmlSerializerException : Exception
    {
        public BadXmlSerializerException()
        {
        }

        public BadXmlSerializerException([NotNull] string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException.
        /// </summary>
        public BadXmlSerializerException([NotNull] string message, [NotNull] Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from SerializationInfo during runtime deserialization, which the
        /// Serializable attribute relies on.
        /// </summary>
        protected BadXmlSerializerException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
