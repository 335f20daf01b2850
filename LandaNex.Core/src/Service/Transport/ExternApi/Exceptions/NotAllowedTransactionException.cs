/*
 * A subtype of ExternApiHttpServiceException that adds no members. It gives callers a separate
 * type to catch, carrying the extern error and the WebException.
 */
using System.Net;
using KE.API.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions
{
    public class NotAllowedTransactionException : ExternApiHttpServiceException
    {
        public NotAllowedTransactionException(IExternError error, WebException innerException)
            : base(error, innerException)
        {
        }
    }
}
