/*
 * Turns an unexpected error from content sending into a classified background task exception, and
 * always throws. It looks inside the exception for a WebException first, then for an
 * HttpServiceException, and maps the HTTP status. Codes 500 to 599 become a
 * BackgroundTaskServiceException, and any other code or a missing code becomes a
 * BackgroundTaskClientException. Errors containing neither kind become a client exception with the
 * message 'Unknown exception'.
 */
using System;
using System.Net;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public class DecryptedContentSendingExceptionHandler : IDecryptedContentSendingExceptionHandler
    {
        public DecryptedContentSendingExceptionHandler([NotNull] IInnerExceptionFinder innerExceptionFinder)
        {
            this.innerExceptionFinder = innerExceptionFinder ?? throw new ArgumentNullException(nameof(innerExceptionFinder));
        }

        public void Handle(Exception exception)
        {
            if (exception == null)
                throw new BackgroundTaskClientException("Exception is null", null);
            // The private Handle always throws, so when a WebException is found the
            // HttpServiceException search below never runs.
            var webException = innerExceptionFinder.FindFirst<WebException>(exception);
            if (webException != null)
            {
                // A WebException without an HTTP response, such as a failed connection, gives a
                // null status code.
                var httpWebResponse = webException.Response as HttpWebResponse;
                Handle(httpWebResponse?.StatusCode, webException);
            }
            var httpServiceException = innerExceptionFinder.FindFirst<HttpServiceException>(exception);
            if (httpServiceException != null)
            {
                Handle(httpServiceException.HttpStatusCode, httpServiceException);
            }
            throw new BackgroundTaskClientException("Unknown exception", exception);
        }

        private void Handle(HttpStatusCode? statusCode, Exception exception)
        {
            if (statusCode == null)
                throw new BackgroundTaskClientException($"'{exception.GetType().Name}' without status code", exception);

            // For example, 503 gives a service exception, while 404 or 302 gives a client
            // exception.
            var statusCodeInt = (int)statusCode.Value;
            if (statusCodeInt >= 500 && statusCodeInt <= 599)
                throw new BackgroundTaskServiceException($"'{exception.GetType().Name}' with status code '{statusCodeInt}'", exception);
            throw new BackgroundTaskClientException($"'{exception.GetType().Name}' with status code '{statusCodeInt}'", exception);
        }

        private readonly IInnerExceptionFinder innerExceptionFinder;
    }
}
