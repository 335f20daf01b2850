/*
 * Exception for document format errors, carrying a message and optionally the exception that
 * caused it.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public class DocumentFormatException : Exception
    {
        public DocumentFormatException(string message)
            : base(message)
        {
        }

        public DocumentFormatException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
