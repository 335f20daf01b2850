/*
 * Turns a failed response from the first-version external API into a typed exception. It parses
 * the response body as an external error. A docflow not-found id gives DoclfowNotFoundException,
 * and anything else gives the generic ExternApiHttpServiceException. Nothing is thrown when the
 * status is Success.
 */
using System.Net;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions
{
    public class ExternApiHttpServiceExceptionHandler : IHttpExceptionHandler
    {
        /// <summary>
        /// Passed to the error parser so that it can log while reading the response body.
        /// </summary>
        private readonly ILog log = LogManager.GetLogger("KEWebService");

        public void OnExceptionReceived(WebException webException, byte[] responseData)
        {
            if (webException.Status != WebExceptionStatus.Success)
            {
                var error = ExternError.TryGetError(responseData, log);
                // A missing error or id falls through to the generic exception, which then builds
                // its message from the WebException.
                if (error != null && error.Id != null)
                {
                    if (error.Id.StartsWith("urn:error:docflow:not-found"))
                        throw new DoclfowNotFoundException(error, webException);
                }
                throw new ExternApiHttpServiceException(error, webException);
            }
        }
    }
}
