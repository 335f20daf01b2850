/*
 * Plain Exception subclass with the usual parameterless, message and message-plus-inner
 * constructors, so callers can catch this failure type apart from others.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class DocumentSerializerException : Exception
    {
        public DocumentSerializerException()
        {
        }

        public DocumentSerializerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public DocumentSerializerException(string message)
            : base(message)
        {
        }
    }
}
