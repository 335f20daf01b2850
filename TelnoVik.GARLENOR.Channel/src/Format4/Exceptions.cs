/*
 * Declares six exception types, each deriving directly from System.Exception and adding no fields
 * or behaviour of its own. Each has the same four constructors, and every constructor passes its
 * arguments straight to the base class. Callers can therefore tell these conditions apart by
 * catching the type instead of reading message text.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Channel.Format4
{
    /// <summary>
    /// The Serializable attribute works together with the protected serialization constructor
    /// below: when formatter-based serialization rebuilds an instance, the runtime calls that
    /// constructor.
    /// </summary>
    [Serializable]
    public class DocumentIsEcryptedException : Exception
    {
        public DocumentIsEcryptedException()
        {
        }

        public DocumentIsEcryptedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Supplying innerException keeps the original failure reachable through InnerException
        /// when a lower-level error is wrapped.
        /// </summary>
        public DocumentIsEcryptedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The base constructor restores the message and inner exception from info, so this body
        /// stays empty.
        /// </summary>
        protected DocumentIsEcryptedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Neither of the two document exceptions derives from the other, so a catch for one never
    /// catches the other.
    /// </summary>
    [Serializable]
    public class DocumentIsNotEcryptedException : Exception
    {
        public DocumentIsNotEcryptedException()
        {
        }

        public DocumentIsNotEcryptedException(string message) : base(message)
        {
        }

        public DocumentIsNotEcryptedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DocumentIsNotEcryptedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// This has the same shape as the document exceptions and carries only a message and an
    /// optional inner exception.
    /// </summary>
    [Serializable]
    public class ObjectSerializationException : Exception
    {
        public ObjectSerializationException()
        {
        }

        public ObjectSerializationException(string message) : base(message)
        {
        }

        public ObjectSerializationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ObjectSerializationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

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

        protected SignatureNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// These types share no common base apart from Exception, so handling them together means
    /// listing each type or catching Exception itself.
    /// </summary>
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

        protected TooManyDocumentsFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// This repeats the same four-constructor pattern as the other types.
    /// </summary>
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

        protected TooManySignaturesFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
