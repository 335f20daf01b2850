/*
 * Internal exception that wraps an underlying exception with a message; it can only be created
 * inside this assembly.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    internal class InvalidCertificateSSLException : Exception
    {
        public InvalidCertificateSSLException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
