/*
 * Contract that produces authorization headers, either fresh (optionally invalidating) or in
 * response to a failure together with the current headers.
 */
using System;

using KE.API.Auth.Common;

namespace KE.API.Auth.Authenticators
{
    public interface IAuthenticator
    {
        AuthorizationHeader[] Authenticate(bool invalidate);
        AuthorizationHeader[] Authenticate(AuthorizationHeader[] currentAuthorizationHeaders, Exception exception);
        bool SupportsPreAuthentication { get; }
    }
}
