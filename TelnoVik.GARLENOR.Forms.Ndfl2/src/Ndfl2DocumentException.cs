/*
 * Exception derived from ApplicationException that carries a message and, when raised inside this
 * assembly, an inner cause.
 */
using System;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    public class Ndfl2DocumentException : ApplicationException
    {
        internal Ndfl2DocumentException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public Ndfl2DocumentException(string message) : base(message)
        {
        }
    }
}
