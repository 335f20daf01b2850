/*
 * Exception for transaction transport failures, with a required message and an optional inner
 * exception; it adds no fields of its own.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    public class TransactionTransportException : Exception
    {
        public TransactionTransportException([NotNull] string message)
            : base(message)
        {
        }

        public TransactionTransportException([NotNull] string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
