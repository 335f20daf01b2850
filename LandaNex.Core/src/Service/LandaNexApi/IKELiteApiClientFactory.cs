/*
 * Declares creating a non-null IKELiteApiClient for a given server account.
 */
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi
{
    public interface IKELiteApiClientFactory
    {
        [NotNull]
        IKELiteApiClient CreateFor([NotNull]IServerAccount account);
    }
}
