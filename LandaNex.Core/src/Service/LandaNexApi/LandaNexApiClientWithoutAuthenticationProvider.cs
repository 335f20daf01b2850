/*
 * Builds and caches API clients that reach a server through connectors from the
 * empty-authentication factory. GetOrCreate looks up a memory cache keyed by server name, with a
 * 30-minute span. On a miss, CreateClientFor wires a connector and a JSON serializer set up for
 * the LandaNex service into an ApiClientProxy. It then resolves the API root URI for the server
 * and puts a cached service-description lookup around it. Instance stores the default-server
 * client in a field on first use and keeps returning that object even after the cache entry
 * expires.
 */
using System;

using JetBrains.Annotations;

using KE.API.Tools.Http;
using KE.API.Tools.Json;

using Kontur.LandaNex.Api.Client;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;

using LandaNex.Common.Tools.Caching;

using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi
{
    public class LandaNexApiClientWithoutAuthenticationProvider : IKELiteApiClientWithoutAuthenticationProvider
    {
        private IKELiteApiClient client;

        public LandaNexApiClientWithoutAuthenticationProvider(
            [NotNull] IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory,
            [NotNull] IJsonSerializerSettingsFactory jsonSerializerSettingsFactory,
            [NotNull] IDefaultServerNameProvider serverNameProvider,
            [NotNull] IKELiteApiUriProvider landaNexApiUriProvider
        )
        {
            this.httpConnectorFactory = httpConnectorFactory ?? throw new ArgumentNullException(nameof(httpConnectorFactory));
            this.jsonSerializerSettingsFactory = jsonSerializerSettingsFactory ?? throw new ArgumentNullException(nameof(jsonSerializerSettingsFactory));
            this.serverNameProvider = serverNameProvider ?? throw new ArgumentNullException(nameof(serverNameProvider));
            this.landaNexApiUriProvider = landaNexApiUriProvider ?? throw new ArgumentNullException(nameof(landaNexApiUriProvider));
        }

        public IKELiteApiClient Instance => client ?? (client = GetOrCreate());
        public IKELiteApiClient GetOrCreate(string serverName = null)
        {
            // Null and empty names share one cache key, because ServerNameCacheKey turns null into
            // an empty string. Both names resolve to the default server in CreateClientFor.
            return clientsCache.GetOrAdd(new ServerNameCacheKey(serverName), () => CreateClientFor(serverName));
        }

        private IKELiteApiClient CreateClientFor(string serverName)
        {
            IHttpConnector connector = httpConnectorFactory.Create();
            var jsonSerializer = new JsonSerializerWrapper(jsonSerializerSettingsFactory.CreateFor(ServiceName.LandaNex));
            var clientProxy = new ApiClientProxy(connector, jsonSerializer);
            // A null or empty name falls back to serverNameProvider, so GetOrCreate(null) targets
            // the first usable configured server address.
            Uri landanexApiRootUri = landaNexApiUriProvider.GetUri(string.IsNullOrEmpty(serverName) ? serverNameProvider.Get() : serverName);
            CachedServiceDescriptionUriGetter serviceDescriptionUriGetter = CreateServiceDescriptionUriGetter(landanexApiRootUri, clientProxy);
            return new LandaNexApiClient(clientProxy, serviceDescriptionUriGetter);
        }

        private CachedServiceDescriptionUriGetter CreateServiceDescriptionUriGetter(Uri landanexApiRootUri, IApiClientProxy clientProxy)
        {
            // The service-description client shares the same proxy, so description lookups and API
            // calls use one connector and one serializer.
            return new CachedServiceDescriptionUriGetter(new ServiceDescriptionUriGetter(landanexApiRootUri, new ServiceDescriptionClient(clientProxy)));
        }

        private class ServerNameCacheKey : ICacheKey
        {
            public ServerNameCacheKey(string serverName)
            {
                // Normalizing null to an empty string gives the default-server request one stable
                // key value.
                Value = serverName ?? string.Empty;
            }

            public string Value { get; }
        }

        /// <summary>
        /// The 30-minute span controls how long a built client is kept. After that, the next
        /// GetOrCreate for the same server builds a new client.
        /// </summary>
        private readonly MemoryCache<ServerNameCacheKey, IKELiteApiClient> clientsCache = new MemoryCache<ServerNameCacheKey, IKELiteApiClient>(nameof(IKELiteApiClient), TimeSpan.FromMinutes(30));

        private readonly IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory;
        private readonly IJsonSerializerSettingsFactory jsonSerializerSettingsFactory;
        private readonly IDefaultServerNameProvider serverNameProvider;
        private readonly IKELiteApiUriProvider landaNexApiUriProvider;
    }
}
