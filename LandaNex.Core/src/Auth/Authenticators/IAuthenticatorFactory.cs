/*
 * Builds an IAuthenticator for a server account, with the kind chosen by AuthenticatorType; the
 * result is annotated never to be null.
 */
using KE.API.Auth.Authenticators;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators
{
    public interface IAuthenticatorFactory
    {
        [NotNull]
        IAuthenticator Create(AuthenticatorType authenticatorType, [NotNull] IServerAccount account);
    }
}
