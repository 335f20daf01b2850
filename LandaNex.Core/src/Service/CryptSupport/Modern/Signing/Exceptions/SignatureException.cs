/*
 * Exception type the signature services use to report failed signature checks, wrapping the
 * underlying cause.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions
{
    public class SignatureException: ApplicationException
    {
        public SignatureException(string message, Exception innerException = null): base(message, innerException)
        {
        }
    }
}
