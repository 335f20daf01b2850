using System;
using System.Collections.Concurrent;

using JetBrains.Annotations;

namespace Kontur.LandaNex.Api.Client.ServiceDescriptions
{
    /// <summary>
    /// Asks the inner getter once per relation and keeps the answer for the life of this object.
    /// </summary>
    public class CachedServiceDescriptionUriGetter : IServiceDescriptionUriGetter
    {
        public CachedServiceDescriptionUriGetter([NotNull] IServiceDescriptionUriGetter serviceDescriptionUriGetter)
        {
            this.serviceDescriptionUriGetter = serviceDescriptionUriGetter ?? throw new ArgumentNullException(nameof(serviceDescriptionUriGetter));
        }

        public Uri Get(string relation)
        {
            return cache.GetOrAdd(relation, serviceDescriptionUriGetter.Get);
        }

        private readonly ConcurrentDictionary<string, Uri> cache = new ConcurrentDictionary<string, Uri>();
        private readonly IServiceDescriptionUriGetter serviceDescriptionUriGetter;
    }
}
