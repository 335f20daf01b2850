using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1;

namespace Kontur.LandaNex.Api.Client
{
    /// <summary>
    /// The LandaNex API, by version.
    /// </summary>
    public interface IKELiteApiClient
    {
        [NotNull]
        IKELiteApiV1Client V1 { get; }
    }
}
