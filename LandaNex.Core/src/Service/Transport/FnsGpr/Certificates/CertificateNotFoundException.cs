/*
 * Exception type that carries only a message, with no inner exception or extra data.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.Certificates
{
    internal class CertificateNotFoundException : Exception
    {
        public CertificateNotFoundException(string message)
            : base(message)
        {
        }
    }
}
