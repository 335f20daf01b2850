/*
 * Builds an AccountAuthenticator for an account, choosing its default AuthType from the requested
 * AuthenticatorType. Each call gets a new requester from the requester factory. The type detector
 * and credentials getter are shared by every authenticator this factory creates.
 */
using System;

using KE.API.Auth.Authenticators;
using KE.API.Auth.Common;
using KE.API.Auth.Tools;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators
{
    public class AuthenticatorFactory : IAuthenticatorFactory
    {
        public AuthenticatorFactory([NotNull] IAuthTypeDetector authTypeDetector, [NotNull] IAuthorizationDataRequesterFactory authorizationDataRequesterFactory, [NotNull] IAuthorizationDataCredentialsGetter authorizationDataCredentialsGetter)
        {
            this.authTypeDetector = authTypeDetector ?? throw new ArgumentNullException(nameof(authTypeDetector));
            this.authorizationDataRequesterFactory = authorizationDataRequesterFactory ?? throw new ArgumentNullException(nameof(authorizationDataRequesterFactory));
            this.authorizationDataCredentialsGetter = authorizationDataCredentialsGetter ?? throw new ArgumentNullException(nameof(authorizationDataCredentialsGetter));
        }

        public IAuthenticator Create(AuthenticatorType authenticatorType, IServerAccount account)
        {
            // A null account fails here, before the requester factory is called.
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            // Token maps to AuthType.Token and Sid maps to AuthType.Sid. Any other value,
            // including an undefined integer cast to the enum, throws ArgumentException with a
            // Russian message that contains the value.
            switch (authenticatorType)
            {
            case AuthenticatorType.Token:
                // Requesters made by one requester factory share that factory's cache. So
                // authenticators for accounts holding the same certificate reuse one cached entry.
                return new AccountAuthenticator(authTypeDetector, authorizationDataRequesterFactory.Create(), authorizationDataCredentialsGetter, account, AuthType.Token);

            case AuthenticatorType.Sid:
                return new AccountAuthenticator(authTypeDetector, authorizationDataRequesterFactory.Create(), authorizationDataCredentialsGetter, account, AuthType.Sid);

            default:
                throw new ArgumentException($"Неизвестный тип аутентификатора '{authenticatorType}'", nameof(authenticatorType));
            }
        }

        private readonly IAuthTypeDetector authTypeDetector;
        private readonly IAuthorizationDataRequesterFactory authorizationDataRequesterFactory;
        private readonly IAuthorizationDataCredentialsGetter authorizationDataCredentialsGetter;
    }
}
