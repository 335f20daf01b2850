/*
 * Resolves the address of a service part by relation: each call reads the JSON service description
 * at the root address, with or without the cache as constructed, and resolves the relation's href
 * against the root.
 */
using System;

namespace KE.API.Tools.Http.Json
{
    public class JsonServiceDescriptionUriGetter : IJsonServiceDescriptionUriGetter
    {
        public JsonServiceDescriptionUriGetter(Uri rootUri, IJsonServiceDescriptionRetriever serviceDescriptionRetriever, bool useCache)
        {
            this.rootUri = rootUri ?? throw new ArgumentNullException(nameof(rootUri));
            this.serviceDescriptionRetriever = serviceDescriptionRetriever ?? throw new ArgumentNullException(nameof(serviceDescriptionRetriever));
            this.useCache = useCache;
        }

        public Uri Get(string relation)
        {
            var description = serviceDescriptionRetriever.Get<JsonServiceDescription>(rootUri, useCache: useCache);
            return new Uri(rootUri, description.GetLinkHref(relation));
        }

        private readonly Uri rootUri;
        private readonly IJsonServiceDescriptionRetriever serviceDescriptionRetriever;
        private readonly bool useCache;
    }
}
