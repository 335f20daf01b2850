/*
 * Fetches the service description with a plain GET through the shared proxy.
 * ServiceDescriptionUriGetter then picks one link from it.
 */
using System;

using JetBrains.Annotations;

using KE.API.Tools.Http.Json;

namespace Kontur.LandaNex.Api.Client.ServiceDescriptions
{
    /// <summary>
    /// Reads the API's service description: a JSON object {"links": [{"rel": ..., "href": ...}]}.
    /// </summary>
    public class ServiceDescriptionClient : IServiceDescriptionClient
    {
        public ServiceDescriptionClient([NotNull] IApiClientProxy clientProxy)
        {
            this.clientProxy = clientProxy ?? throw new ArgumentNullException(nameof(clientProxy));
        }

        public JsonServiceDescription Get(Uri uri)
        {
            // Nothing is cached here, so each call sends a request.
            // CachedServiceDescriptionUriGetter keeps the resolved addresses instead.
            return clientProxy.Get<JsonServiceDescription>(uri);
        }

        private readonly IApiClientProxy clientProxy;
    }
}
