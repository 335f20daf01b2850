/*
 * Authenticator subtype that adds no members to IAuthenticator.
 */
using KE.API.Auth.Authenticators;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid
{
    public interface ISidAuthenticator : IAuthenticator
    {
    }
}
