using System;

namespace TelnoVik.GARLENOR.Core.Text
{
    /// <summary>
    /// Thrown by StringPattern.Check when the tested string does not fit the pattern.
    /// </summary>
    public class SatisfyException : Exception
    {
        public SatisfyException(string message)
            : base(message)
        {
        }

        public SatisfyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
