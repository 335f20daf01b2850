/*
 * Returns the version of a service at a URI, read from the Version field of the service's XML root
 * description. Results are cached per URI in a static cache that all callers share. ClearCache
 * empties it so that the next lookup fetches again.
 */
using System;
using KE.API.Tools.Http;
using KE.API.Tools.Http.Xml;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    internal static class ProvidersVersionAccessor
    {
        [NotNull] private static readonly ICachedDataRetriever<Uri, Version> cachedDataRetriever;

        [NotNull]
        public static Version GetVersion([NotNull] Uri keServiceUri, IHttpConnector connector)
        {
            // On a cache miss the lambda fetches the description over the given connector. A null
            // from the cache is turned into an exception, so the method never returns null.
            var version = cachedDataRetriever.Get(keServiceUri, () => GetProviderVersion(keServiceUri, connector));
            if(version == null)
                throw new ApplicationException("Кэш вернул пустое значение.");
            return version;
        }

        private static Version GetProviderVersion(Uri uri, IHttpConnector httpConnector)
        {
            var serviceDescriptionRetriever = new XmlServiceDescriptionRetriever(httpConnector);
            // The Version constructor throws when the description's version string is not in a
            // valid version format.
            return new Version(serviceDescriptionRetriever.Get<KE.API.KEService.KEServiceRootDescription>(uri).Version);
        }

        public static void ClearCache()
        {
            cachedDataRetriever.Clear();
        }

        static ProvidersVersionAccessor()
        {
            // The cache takes the Tick of a CallTimeDetector constructed with 15 minutes expressed
            // in ticks: 15 × 60 × 10,000,000 = 9,000,000,000.
            cachedDataRetriever = new CachedDataRetriever<Uri, Version>(new CallTimeDetector(TimeSpan.FromMinutes(15).Ticks).Tick);
        }
    }
}
