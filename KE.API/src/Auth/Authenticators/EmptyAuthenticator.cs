/*
 * Authenticator for a connection that is not expected to ask for credentials. Every authentication
 * attempt is logged as an error, with the triggering exception when there is one, and returns an
 * empty header array. It reports that pre-authentication is unsupported.
 */
using System;
using KE.API.Auth.Common;
using log4net;

namespace KE.API.Auth.Authenticators
{
    public class EmptyAuthenticator : IAuthenticator
    {
        public AuthorizationHeader[] Authenticate(bool invalidate)
        {
            return Authenticate(null);
        }

        public AuthorizationHeader[] Authenticate(AuthorizationHeader[] currentAuthorizationHeaders, Exception exception)
        {
            return Authenticate(exception);
        }

        public bool SupportsPreAuthentication => false;

        private AuthorizationHeader[] Authenticate(Exception exception = null)
        {
            log.Error("Authentication was required where we did not expect it", exception);
            return new AuthorizationHeader[0];
        }

        private static readonly ILog log = LogManager.GetLogger("");
    }
}
