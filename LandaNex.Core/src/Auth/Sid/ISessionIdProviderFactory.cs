/*
 * Creates an ISessionIdProvider for one server account; the account and the result are annotated
 * non-null.
 */
using KE.API.Auth.Sid;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid
{
    public interface ISessionIdProviderFactory
    {
        [NotNull] ISessionIdProvider Create([NotNull] IServerAccount account);
    }
}
