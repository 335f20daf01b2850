/*
 * An HTTP service exception for rich reporting. It wraps the original message in a fixed prefix
 * and keeps the HTTP status code for callers to inspect.
 */
using System.Net;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.Exceptions
{
    public class ReportingHttpServiceException : HttpServiceException
    {
        public ReportingHttpServiceException(string message, HttpStatusCode httpStatusCode)
            : base($"Ошибка при отправке запроса в rich.reporting: '{message}'", true, true)
        {
            HttpStatusCode = httpStatusCode;
        }

        public HttpStatusCode HttpStatusCode { get; }
    }
}
