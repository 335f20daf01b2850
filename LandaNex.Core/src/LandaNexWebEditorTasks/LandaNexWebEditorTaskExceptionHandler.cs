/*
 * Turns any task failure into a typed exception and never returns normally. It looks for a
 * WebException in the exception chain first, then for an HttpServiceException. A 5xx status on the
 * one found becomes a service exception, and any other status or a missing status becomes a client
 * exception. When neither is found, or the input is null, a client exception is thrown, wrapping
 * the original when there is one.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    using System;
    using System.Net;
    using JetBrains.Annotations;
    using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Exceptions;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
    using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

    public class LandaNexWebEditorTaskExceptionHandler : IKELiteWebEditorTaskExceptionHandler
    {
        public LandaNexWebEditorTaskExceptionHandler(
            [NotNull] IInnerExceptionFinder innerExceptionFinder)
        {
            this.innerExceptionFinder = innerExceptionFinder ?? throw new ArgumentNullException(nameof(innerExceptionFinder));
        }

        public void Handle(Exception exception)
        {
            if (exception == null)
                throw new LandaNexWebEditorTaskClientException("Exception is null", null);

            var webException = innerExceptionFinder.FindFirst<WebException>(exception);
            // The private Handle always throws, so the HttpServiceException search runs only when
            // no WebException was found.
            if (webException != null)
                Handle((webException.Response as HttpWebResponse)?.StatusCode, webException);

            var httpServiceException = innerExceptionFinder.FindFirst<HttpServiceException>(exception);
            if (httpServiceException != null)
                Handle(httpServiceException.HttpStatusCode, httpServiceException);

            throw new LandaNexWebEditorTaskClientException("Unknown exception", exception);
        }

        private void Handle(HttpStatusCode? statusCode, Exception exception)
        {
            if (statusCode == null)
                throw new LandaNexWebEditorTaskClientException($"'{exception.GetType().Name}' without status code", exception);

            // Example: 503 falls in 500–599 and gives a service exception; 404 or 302 gives a
            // client exception.
            var statusCodeInt = (int)statusCode;
            if (statusCodeInt >= 500 && statusCodeInt <= 599)
                throw new LandaNexWebEditorTaskServiceException($"'{exception.GetType().Name}' with status code '{statusCodeInt}'", exception);
            else
                throw new LandaNexWebEditorTaskClientException($"'{exception.GetType().Name}' with status code '{statusCodeInt}'", exception);
        }

        private readonly IInnerExceptionFinder innerExceptionFinder;
    }
}
