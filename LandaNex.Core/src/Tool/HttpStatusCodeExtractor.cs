/*
 * Pulls an HTTP status code out of an exception. The injected finder first looks for a
 * WebException with an HTTP response and, failing that, for an HttpServiceException; null means
 * neither yielded a code. The WebException result takes precedence when both are present.
 */
using System;
using System.Net;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class HttpStatusCodeExtractor : IHttpStatusCodeExtractor
    {
        public HttpStatusCodeExtractor([NotNull] IInnerExceptionFinder innerExceptionFinder)
        {
            this.innerExceptionFinder = innerExceptionFinder ?? throw new ArgumentNullException(nameof(innerExceptionFinder));
        }

        [CanBeNull]
        public HttpStatusCode? ExtractFrom([NotNull] Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));

            return ExtractFromWebException(exception) ?? ExtractFromHttpServiceException(exception);
        }

        [CanBeNull]
        private HttpStatusCode? ExtractFromWebException([NotNull] Exception exception)
        {
            // The as cast gives null when the WebException has no response or a non-HTTP one, so
            // the lookup then moves on to HttpServiceException.
            var response = innerExceptionFinder.FindFirst<WebException>(exception)?.Response as HttpWebResponse;
            return response?.StatusCode;
        }

        [CanBeNull]
        private HttpStatusCode? ExtractFromHttpServiceException([NotNull] Exception exception)
        {
            return innerExceptionFinder.FindFirst<HttpServiceException>(exception)?.HttpStatusCode;
        }

        [NotNull]
        private readonly IInnerExceptionFinder innerExceptionFinder;
    }
}
