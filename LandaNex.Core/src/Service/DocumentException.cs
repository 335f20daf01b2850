/*
 * Base exception for document errors, carrying a message and, optionally, the inner exception that
 * caused it.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public class DocumentException : Exception
    {
        public DocumentException(string message)
            : base(message)
        {
        }

        public DocumentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
