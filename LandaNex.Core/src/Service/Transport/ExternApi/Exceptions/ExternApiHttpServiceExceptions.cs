/*
 * Marker subclasses of ExternApiHttpServiceException that add nothing to the base constructor.
 * They let callers catch particular server error ids by type. The handlers pick them by matching
 * the error-id prefix.
 */
using System.Net;
using KE.API.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions
{
    /// <summary>
    /// Thrown by the second-version handler for warrant-not-found ids.
    /// </summary>
    public class WarrantNotFoundException : ExternApiHttpServiceException
    {
        public WarrantNotFoundException(IExternError externError, WebException innerException)
            : base(externError, innerException)
        {
        }
    }

    public class WarrantNeedNotRecognizedException : ExternApiHttpServiceException
    {
        public WarrantNeedNotRecognizedException(IExternError externError, WebException innerException)
            : base(externError, innerException)
        {
        }
    }

    /// <summary>
    /// Thrown by the first-version handler for docflow not-found ids.
    /// </summary>
    public class DoclfowNotFoundException : ExternApiHttpServiceException
    {
        public DoclfowNotFoundException(IExternError error, WebException innerException)
            : base(error, innerException)
        {
        }
    }
}
