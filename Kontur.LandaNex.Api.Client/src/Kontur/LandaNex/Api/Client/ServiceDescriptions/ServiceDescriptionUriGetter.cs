using System;

using JetBrains.Annotations;

namespace Kontur.LandaNex.Api.Client.ServiceDescriptions
{
    /// <summary>
    /// Reads the description at the API root and resolves the link of a relation against the root, so an href
    /// may be absolute or relative.
    /// </summary>
    public class ServiceDescriptionUriGetter : IServiceDescriptionUriGetter
    {
        public ServiceDescriptionUriGetter([NotNull] Uri rootUri, [NotNull] IServiceDescriptionClient serviceDescriptionClient)
        {
            this.rootUri = rootUri ?? throw new ArgumentNullException(nameof(rootUri));
            this.serviceDescriptionClient = serviceDescriptionClient ?? throw new ArgumentNullException(nameof(serviceDescriptionClient));
        }

        public Uri Get(string relation)
        {
            var href = serviceDescriptionClient.Get(rootUri).GetLinkHref(relation);
            return new Uri(rootUri, href);
        }

        private readonly Uri rootUri;
        private readonly IServiceDescriptionClient serviceDescriptionClient;
    }
}
