/*
 * Exception for drive failures. The underlying exception is kept as its inner exception.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class DriveException : Exception
    {
        public DriveException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
