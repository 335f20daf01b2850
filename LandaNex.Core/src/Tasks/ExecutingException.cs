/*
 * Wraps another exception as its inner exception and takes that exception's message as its own.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using System;

    public class ExecutingException : Exception
    {
        public ExecutingException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }
    }
}
