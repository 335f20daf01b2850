/*
 * Requests a Sid string for a server account, with an invalidate flag set by the caller; the
 * result is annotated non-null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid
{
    public interface ISidRequester
    {
        [NotNull] string Request([NotNull] IServerAccount account, bool invalidate);
    }
}
