/*
 * Declares getting or creating the URI provider for a server name, which may be null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices
{
    public interface IExternalServiceUriProviderHolder
    {
        [NotNull]
        IExternalServiceUriProvider GetOrCreate([CanBeNull] string serverName = null);
    }
}
