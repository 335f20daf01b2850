/*
 * Exception for transport failures, carrying a message and, optionally, an inner exception, which
 * AdditionExceptionParam.Find also searches.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public class KETransportException : Exception
    {
        public KETransportException(string message)
            : base(message)
        {
        }

        public KETransportException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
