/*
 * Gets AuthorizationData for a server account with an invalidate flag set by the caller; the
 * result is annotated non-null.
 */
using KE.API.Auth.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators
{
    public interface IAuthorizationDataRequester
    {
        [NotNull] AuthorizationData Get([NotNull] IServerAccount account, bool invalidate);
    }
}
