/*
 * Produces Authorization headers carrying a session id for one server account, fetched through the
 * session id requester. A caller can ask directly, optionally invalidating the cached id, or can
 * pass the headers that failed along with the error. In the second case a new id is fetched only
 * when the error is detected as a session-id failure.
 */
using System;
using System.Linq;
using System.Net;
using KE.API.Auth.Authenticators;
using KE.API.Auth.Common;
using KE.API.Auth.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid
{
    public class SidAuthenticator : ISidAuthenticator
    {
        public SidAuthenticator(
            [NotNull] IServerAccount account,
            [NotNull] ISidRequester sidRequester,
            [NotNull] IAuthTypeDetector authTypeDetector)
        {
            this.account = account ?? throw new ArgumentNullException(nameof(account));
            this.sidRequester = sidRequester ?? throw new ArgumentNullException(nameof(sidRequester));
            this.authTypeDetector = authTypeDetector ?? throw new ArgumentNullException(nameof(authTypeDetector));
        }

        public AuthorizationHeader[] Authenticate(bool invalidate)
        {
            return GetAuthorizationHeaders(invalidate);
        }

        public AuthorizationHeader[] Authenticate(AuthorizationHeader[] currentAuthorizationHeaders, Exception exception)
        {
            var authType = authTypeDetector.GetTypeFrom(exception as WebException);
            // Errors not detected as session-id failures leave the caller's headers unchanged;
            // null headers become an empty array.
            if(authType != AuthType.Sid)
                return currentAuthorizationHeaders ?? new AuthorizationHeader[0];

            // Example: if any old header's value contains the scheme text (case ignored), the
            // cached id is dropped before a new one is requested; with null or unrelated headers
            // the cached id is reused.
            var invalidate = currentAuthorizationHeaders != null && currentAuthorizationHeaders.Any(x => x.Value.ContainsIgnoreCase(authType.Scheme));
            return GetAuthorizationHeaders(invalidate);
        }

        public bool SupportsPreAuthentication => true;

        private AuthorizationHeader[] GetAuthorizationHeaders(bool invalidate)
        {
            var sid = sidRequester.Request(account, invalidate);
            // The header value is the scheme, one space, then the id.
            return new[] { new AuthorizationHeader(AuthorizationHeaderName, AuthType.Sid.Scheme + " " + sid) };
        }

        private const string AuthorizationHeaderName = "Authorization";

        private readonly IServerAccount account;
        private readonly ISidRequester sidRequester;
        private readonly IAuthTypeDetector authTypeDetector;
    }
}
