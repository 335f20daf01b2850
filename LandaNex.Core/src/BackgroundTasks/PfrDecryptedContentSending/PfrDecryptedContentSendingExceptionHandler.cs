/*
 * Classifies an exception raised while sending decrypted content as a client or a service
 * background task exception, and always throws one of them, never returning normally. It first
 * looks for a nested WebException, then for a nested HttpServiceException. The first one found
 * decides by its HTTP status: 5xx becomes a service exception, and any other or absent status
 * becomes a client exception. When neither is found, the result is a client exception marked
 * unknown.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public class PfrDecryptedContentSendingExceptionHandler : IPfrDecryptedContentSendingExceptionHandler
    {
        public PfrDecryptedContentSendingExceptionHandler([NotNull] IInnerExceptionFinder innerExceptionFinder)
        {
            this.innerExceptionFinder = innerExceptionFinder ?? throw new ArgumentNullException(nameof(innerExceptionFinder));
        }

        public void Handle([NotNull] Exception exception)
        {
            if(exception == null)
                throw new BackgroundTaskClientException("Exception is null");
            var webException = innerExceptionFinder.FindFirst<System.Net.WebException>(exception);
            if(webException != null)
            {
                var httpWebResponse = webException.Response as System.Net.HttpWebResponse;
                Handle(httpWebResponse?.StatusCode, webException);
            }
            var httpServiceException = innerExceptionFinder.FindFirst<HttpServiceException>(exception);
            if(httpServiceException != null)
                Handle(httpServiceException.HttpStatusCode, httpServiceException);
            throw new BackgroundTaskClientException("Unknown exception", exception);
        }

        private void Handle(System.Net.HttpStatusCode? statusCode, Exception exception)
        {
            if(statusCode == null)
                throw new BackgroundTaskClientException($"'{exception.GetType().Name}' without status code", exception);
            // For example, 503 falls within 500–599 and becomes a service exception, while 404 or
            // 302 becomes a client exception.
            var statusCodeValue = (int) statusCode.Value;
            if(statusCodeValue >= 500 && statusCodeValue <= 599)
                throw new BackgroundTaskServiceException($"'{exception.GetType().Name}' with status code '{statusCodeValue}'", exception);
            throw new BackgroundTaskClientException($"'{exception.GetType().Name}' with status code '{statusCodeValue}'", exception);
        }

        private readonly IInnerExceptionFinder innerExceptionFinder;
    }
}
