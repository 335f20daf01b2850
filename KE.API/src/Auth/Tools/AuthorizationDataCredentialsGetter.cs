/*
 * Picks the credential string for an authentication kind: the token for Token and the session id
 * for Sid.
 */
using System;
using KE.API.Auth.Common;

namespace KE.API.Auth.Tools
{
    public class AuthorizationDataCredentialsGetter : IAuthorizationDataCredentialsGetter
    {
        public string GetCredentials(AuthorizationData authorizationData, AuthType authType)
        {
            if (authorizationData == null)
                throw new ArgumentNullException("authorizationData");
            if (authType == null)
                throw new ArgumentNullException("authType");

            // Reference comparison works because AuthType instances exist only as its static
            // fields. Unknown falls through to the ArgumentException below.
            if (AuthType.Token == authType)
                return authorizationData.Token;

            if (AuthType.Sid == authType)
                return authorizationData.Sid;

            throw new ArgumentException("Неизвестный тип аутентификации: '" + authType.Scheme + "'", "authType");
        }
    }
}
