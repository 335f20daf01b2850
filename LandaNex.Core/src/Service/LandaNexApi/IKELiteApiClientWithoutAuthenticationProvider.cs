/*
 * Supplies IKELiteApiClient objects without authentication: an Instance property, or one got or
 * created for an optional server name.
 */
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi
{
    public interface IKELiteApiClientWithoutAuthenticationProvider
    {
        [NotNull]
        IKELiteApiClient Instance { get; }

        [NotNull]
        IKELiteApiClient GetOrCreate([CanBeNull] string serverName = null);
    }
}
