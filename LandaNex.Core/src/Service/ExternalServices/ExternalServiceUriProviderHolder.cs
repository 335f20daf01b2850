/*
 * Hands out one ExternalServiceUriProvider per server name and keeps it in a memory cache, so the
 * addresses each provider fetches lazily are shared by all callers for that server. GetOrCreate
 * builds a key from the name and constructs a new provider only when the cache holds none for that
 * key.
 */
using System;
using JetBrains.Annotations;
using LandaNex.Common.Tools.Caching;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices
{
    public class ExternalServiceUriProviderHolder : IExternalServiceUriProviderHolder
    {
        public ExternalServiceUriProviderHolder([NotNull] IKELiteApiClientWithoutAuthenticationProvider apiClientProvider, [NotNull] IMemoryCache<ServerNameCacheKey, IExternalServiceUriProvider> providersCache)
        {
            this.apiClientProvider = apiClientProvider ?? throw new ArgumentNullException(nameof(apiClientProvider));
            this.providersCache = providersCache ?? throw new ArgumentNullException(nameof(providersCache));
        }

        public IExternalServiceUriProvider GetOrCreate(string serverName = null)
        {
            // A null name and an empty name give the same key, because ServerNameCacheKey stores
            // null as an empty string. The new provider still gets the original value, so
            // whichever of the two arrives first decides which one the cached provider uses.
            return providersCache.GetOrAdd(new ServerNameCacheKey(serverName), () => CreateProviderFor(serverName));
        }

        private IExternalServiceUriProvider CreateProviderFor(string serverName)
        {
            return new ExternalServiceUriProvider(apiClientProvider, serverName);
        }

        private readonly IKELiteApiClientWithoutAuthenticationProvider apiClientProvider;
        private readonly IMemoryCache<ServerNameCacheKey, IExternalServiceUriProvider> providersCache;
    }
}
