/*
 * Creates an ITokenProvider for one server account; the account and the result are annotated
 * non-null.
 */
using KE.API.Auth.Token;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Token
{
    public interface ITokenProviderFactory
    {
        [NotNull] ITokenProvider Create([NotNull] IServerAccount account);
    }
}
