/*
 * Creates an ISidAuthenticator for a given server account; it is annotated never to return null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid
{
    public interface ISidAuthenticatorFactory
    {
        [NotNull] ISidAuthenticator CreateFor([NotNull] IServerAccount serverAccount);
    }
}
