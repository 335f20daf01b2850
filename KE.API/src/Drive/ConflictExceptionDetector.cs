/*
 * Decides whether an exception stands for an HTTP 409 Conflict. It searches the inner exceptions
 * for a WebException whose response is an HttpWebResponse, then checks that response's status
 * code.
 */
using System;
using System.Net;

using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace KE.API.Drive
{
    public class ConflictExceptionDetector : IConflictExceptionDetector
    {
        public ConflictExceptionDetector(IInnerExceptionFinder innerExceptionFinder)
        {
            this.innerExceptionFinder = innerExceptionFinder ?? throw new ArgumentNullException(nameof(innerExceptionFinder));
        }

        public bool IsConflict(Exception exception)
        {
            // This is null when FindFirst yields null, or when the response is absent or is not an
            // HttpWebResponse; in each of these cases the method returns false.
            var webException = innerExceptionFinder.FindFirst<WebException>(exception)?.Response as HttpWebResponse;

            return webException != null && webException.StatusCode == HttpStatusCode.Conflict;
        }

        private readonly IInnerExceptionFinder innerExceptionFinder;
    }
}
