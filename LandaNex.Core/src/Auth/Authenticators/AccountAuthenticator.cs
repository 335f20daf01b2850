/*
 * Supplies authorization headers for an IServerAccount, both before a request and after one fails.
 * Both Authenticate overloads end in GetAuthorizationHeaders, which takes token and sid data from
 * the requester and formats credentials for a single AuthType. The first overload uses the type
 * fixed at construction. The second infers the type from the failure and decides whether the
 * cached data must be fetched again.
 */
using System;
using System.Linq;
using System.Net;

using KE.API.Auth.Authenticators;
using KE.API.Auth.Common;
using KE.API.Auth.Tools;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators
{
    /// <summary>
    /// Produces two headers per request: Authorization carrying "scheme credentials", and
    /// X-LandanexAuthToken carrying the token from the cached authorization data.
    /// </summary>
    public class AccountAuthenticator : IAuthenticator
    {
        public AccountAuthenticator(
            [NotNull] IAuthTypeDetector authTypeDetector,
            [NotNull] IAuthorizationDataRequester authorizationDataRequester,
            [NotNull] IAuthorizationDataCredentialsGetter authorizationDataCredentialsGetter,
            [NotNull] IServerAccount account,
            [NotNull] AuthType defaultAuthType)
        {
            this.authTypeDetector = authTypeDetector ?? throw new ArgumentNullException(nameof(authTypeDetector));
            this.authorizationDataRequester = authorizationDataRequester ?? throw new ArgumentNullException(nameof(authorizationDataRequester));
            this.authorizationDataCredentialsGetter = authorizationDataCredentialsGetter ?? throw new ArgumentNullException(nameof(authorizationDataCredentialsGetter));
            this.account = account ?? throw new ArgumentNullException(nameof(account));
            this.defaultAuthType = defaultAuthType ?? throw new ArgumentNullException(nameof(defaultAuthType));
        }

        public AuthorizationHeader[] Authenticate(bool invalidate)
        {
            return GetAuthorizationHeaders(invalidate, defaultAuthType);
        }

        public AuthorizationHeader[] Authenticate(AuthorizationHeader[] currentAuthorizationHeaders, Exception exception)
        {
            // An exception that is not a WebException reaches the detector as null.
            var detectAuthType = authTypeDetector.GetTypeFrom(exception as WebException);
            // When no known auth type can be read from the failure, nothing new is fetched: the
            // current headers come back unchanged, or an empty array if they were null.
            if (detectAuthType == AuthType.Unknown)
            {
                return currentAuthorizationHeaders ?? new AuthorizationHeader[0];
            }

            // Cached data is dropped only when a header already sent contains the scheme the
            // server now asks for, meaning those credentials were refused. A request for a
            // different scheme reuses the cached data and only formats it for that scheme. Null
            // current headers never invalidate.
            var invalidate = currentAuthorizationHeaders != null && currentAuthorizationHeaders.Any(x => x.Value.ContainsIgnoreCase(detectAuthType.Scheme));

            return GetAuthorizationHeaders(invalidate, detectAuthType);
        }

        public bool SupportsPreAuthentication => true;

        private AuthorizationHeader[] GetAuthorizationHeaders(bool invalidate, AuthType authType)
        {
            // The invalidate flag is passed on to the requester, which evicts the cache entry for
            // this account's certificate before fetching.
            var authorizationData = authorizationDataRequester.Get(account, invalidate);
            // Both headers are built from the same authorization data. Only the credentials part
            // depends on authType; the token header is the same for every type.
            return new[]
                {
                    new AuthorizationHeader(AuthorizationHeaderName, authType.Scheme + " " + authorizationDataCredentialsGetter.GetCredentials(authorizationData, authType)),
                    new AuthorizationHeader(KEServiceAuthorizationHeaderName, authorizationData.Token),
                };
        }

        private const string AuthorizationHeaderName = "Authorization";
        private const string KEServiceAuthorizationHeaderName = "X-LandanexAuthToken";

        private readonly IAuthTypeDetector authTypeDetector;
        private readonly IAuthorizationDataRequester authorizationDataRequester;
        private readonly IAuthorizationDataCredentialsGetter authorizationDataCredentialsGetter;
        private readonly IServerAccount account;
        private readonly AuthType defaultAuthType;
    }
}
