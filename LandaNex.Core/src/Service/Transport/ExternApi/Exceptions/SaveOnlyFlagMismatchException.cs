/*
 * A subtype of ExternApiHttpServiceException that adds no members. It gives callers a separate
 * type to catch, carrying the extern error and the WebException.
 */
using System.Net;
using KE.API.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions
{
    public class SaveOnlyFlagMismatchException : ExternApiHttpServiceException
    {
        public SaveOnlyFlagMismatchException(IExternError error, WebException innerException)
            : base(error, innerException)
        {
        }
    }
}
