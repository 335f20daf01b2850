/*
 * Converts a printing failure into a background task exception, choosing service or client by HTTP
 * status. Handle never returns normally. It looks for a WebException and then an
 * HttpServiceException inside the given exception, and anything else becomes a client exception.
 */
using System;
using System.Net;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintingExceptionHandler : ITechnologicalDocumentPrintingExceptionHandler
    {
        public TechnologicalDocumentPrintingExceptionHandler([NotNull] IInnerExceptionFinder innerExceptionFinder)
        {
            this.innerExceptionFinder = innerExceptionFinder ?? throw new ArgumentNullException(nameof(innerExceptionFinder));
        }

        public void Handle(Exception exception)
        {
            if (exception == null)
                throw new BackgroundTaskClientException("Exception is null", null);

            var webException = innerExceptionFinder.FindFirst<WebException>(exception);
            // The private Handle always throws, so when a WebException is found, the
            // HttpServiceException search never runs.
            if (webException != null)
            {
                Handle((webException.Response as HttpWebResponse)?.StatusCode, webException);
            }

            var httpServiceException = innerExceptionFinder.FindFirst<HttpServiceException>(exception);
            if (httpServiceException != null)
            {
                Handle(httpServiceException.HttpStatusCode, httpServiceException);
            }

            // Reached only when neither exception type is found inside the given exception.
            throw new BackgroundTaskClientException("Unknown exception", exception);
        }

        /// <summary>
        /// Only statuses 500 to 599 become BackgroundTaskServiceException. For example, 503 is a
        /// service error, while 404 is a client error, as is a missing status such as a
        /// WebException that has no HTTP response.
        /// </summary>
        private void Handle(HttpStatusCode? statusCode, Exception exception)
        {
            if (!statusCode.HasValue)
                throw new BackgroundTaskClientException(string.Format("'{0}' without status code", exception.GetType().Name), exception);

            var intStatusCode = (int)statusCode.Value;
            if (intStatusCode >= 500 && intStatusCode <= 599)
                throw new BackgroundTaskServiceException(string.Format("'{0}' with status code '{1}'", exception.GetType().Name, intStatusCode), exception);

            throw new BackgroundTaskClientException(string.Format("'{0}' with status code '{1}'", exception.GetType().Name, intStatusCode), exception);
        }

        private readonly IInnerExceptionFinder innerExceptionFinder;
    }
}
