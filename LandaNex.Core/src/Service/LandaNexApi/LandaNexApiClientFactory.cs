/*
 * Builds and caches LandaNex API clients, one per distinct server account. CreateFor checks the
 * account, turns its identity fields into a string key and asks the memory cache for a client,
 * building one only on a miss. A new client gets a connector from the factory that takes the
 * account and the web exception handler, a JSON serializer with LandaNex settings, and one
 * ApiClientProxy built on both. That proxy serves the client's own calls and its
 * service-description lookups. The API root comes from the account's server name, or the default
 * one.
 */
using System;

using JetBrains.Annotations;

using KE.API.Tools.Json;

using Kontur.LandaNex.Api.Client;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;

using LandaNex.Common.Tools.Caching;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi
{
    /// <summary>
    /// Builds clients that authenticate as a given server account, cached per account for 30
    /// minutes.
    /// </summary>
    public class LandaNexApiClientFactory : IKELiteApiClientFactory
    {
        /// <summary>
        /// All six dependencies are required; a null one throws ArgumentNullException here, so the
        /// other methods use the fields without checks.
        /// </summary>
        public LandaNexApiClientFactory(
            [NotNull] ISidAuthenticationHttpConnectorFactory connectorFactory,
            [NotNull] IWebExceptionHandler webExceptionHandler,
            [NotNull] IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory,
            [NotNull] IJsonSerializerSettingsFactory jsonSerializerSettingsFactory,
            [NotNull] IDefaultServerNameProvider serverNameProvider,
            [NotNull] IKELiteApiUriProvider landaNexApiUriProvider
        )
        {
            this.connectorFactory = connectorFactory ?? throw new ArgumentNullException(nameof(connectorFactory));
            this.webExceptionHandler = webExceptionHandler ?? throw new ArgumentNullException(nameof(webExceptionHandler));
            this.httpConnectorFactory = httpConnectorFactory ?? throw new ArgumentNullException(nameof(httpConnectorFactory));
            this.jsonSerializerSettingsFactory = jsonSerializerSettingsFactory ?? throw new ArgumentNullException(nameof(jsonSerializerSettingsFactory));
            this.serverNameProvider = serverNameProvider ?? throw new ArgumentNullException(nameof(serverNameProvider));
            this.landaNexApiUriProvider = landaNexApiUriProvider ?? throw new ArgumentNullException(nameof(landaNexApiUriProvider));
        }

        public IKELiteApiClient CreateFor(IServerAccount account)
        {
            // The null check runs before a cache key is built, so AccountCacheKey's empty-string
            // branch is never reached from here.
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            // Accounts equal in server name, certificate thumbprint, portal user, abonent and user
            // share one client, even if they are different objects.
            return clientsCache.GetOrAdd(new AccountCacheKey(account), () => CreateClientFor(account));
        }

        private IKELiteApiClient CreateClientFor(IServerAccount account)
        {
            // CreateFor already rejects null, so from that path the authenticated connector is
            // always used.
            IHttpConnector connector = account != null ? connectorFactory.Create(account, webExceptionHandler) : httpConnectorFactory.Create();
            // Serializer settings always come from ServiceName.LandaNex, whatever the account.
            var jsonSerializer = new JsonSerializerWrapper(jsonSerializerSettingsFactory.CreateFor(ServiceName.LandaNex));
            // The one proxy is passed to the client and to the service description client, so both
            // kinds of request go through this account's connector.
            var clientProxy = new ApiClientProxy(connector, jsonSerializer);
            // A null ServerName on the account falls back to the default server name.
            Uri landanexApiRootUri = landaNexApiUriProvider.GetUri(account?.ServerName ?? serverNameProvider.Get());
            CachedServiceDescriptionUriGetter serviceDescriptionUriGetter = CreateServiceDescriptionUriGetter(landanexApiRootUri, clientProxy);
            return new LandaNexApiClient(clientProxy, serviceDescriptionUriGetter);
        }

        private CachedServiceDescriptionUriGetter CreateServiceDescriptionUriGetter(Uri landanexApiRootUri, IApiClientProxy clientProxy)
        {
            // A new getter chain is made for each client, so no two clients share a cached service
            // description URI.
            return new CachedServiceDescriptionUriGetter(new ServiceDescriptionUriGetter(landanexApiRootUri, new ServiceDescriptionClient(clientProxy)));
        }

        private class AccountCacheKey : ICacheKey
        {
            public AccountCacheKey(IServerAccount account)
            {
                // The key joins the identity fields with '|'; a missing certificate leaves an
                // empty part, e.g. "srv||p|a|u".
                Value = account == null
                            ? string.Empty
                            : $"{account.ServerName}|{account.Certificate?.GetThumbprint()}|{account.PortalUserId}|{account.AbonentId}|{account.UserId}";
            }

            public string Value { get; }
        }

        /// <summary>
        /// The cache belongs to this factory instance, so two factory instances never share
        /// clients, even for equal accounts.
        /// </summary>
        private readonly MemoryCache<AccountCacheKey, IKELiteApiClient> clientsCache = new MemoryCache<AccountCacheKey, IKELiteApiClient>(nameof(IKELiteApiClient), TimeSpan.FromMinutes(30));

        private readonly ISidAuthenticationHttpConnectorFactory connectorFactory;
        private readonly IWebExceptionHandler webExceptionHandler;
        private readonly IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory;
        private readonly IJsonSerializerSettingsFactory jsonSerializerSettingsFactory;
        /// <summary>
        /// Consulted only when the account's ServerName is null, and only when a client is first
        /// built.
        /// </summary>
        private readonly IDefaultServerNameProvider serverNameProvider;
        /// <summary>
        /// Turns the chosen server name into the API root URI that service description lookups
        /// start from.
        /// </summary>
        private readonly IKELiteApiUriProvider landaNexApiUriProvider;
    }
}
