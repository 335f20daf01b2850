/*
 * Answers whether the API host can be reached, by pinging it and caching the boolean outcome under
 * the single shared ApiAccessCacheKey. HasAccess goes through the cache's GetOrAdd with the ping
 * as the factory. The ping resolves the default server name, turns it into the API URI and pings
 * only that URI's host, with a 400 ms timeout. Any exception on that path is caught and replaced
 * by a false outcome for the same key.
 */
using System;
using System.Net.NetworkInformation;
using JetBrains.Annotations;
using LandaNex.Common.Tools.Caching;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public class LandanexApiAccessChecker : ILandanexApiAccessChecker
    {
        public LandanexApiAccessChecker(
            [NotNull] IMemoryCache<ApiAccessCacheKey, bool> apiAccessCache,
            [NotNull] IDefaultServerNameProvider serverNameProvider,
            [NotNull] IKELiteApiUriProvider landaNexApiUriProvider)
        {
            this.apiAccessCache = apiAccessCache ?? throw new ArgumentNullException(nameof(apiAccessCache));
            this.serverNameProvider = serverNameProvider ?? throw new ArgumentNullException(nameof(serverNameProvider));
            this.landaNexApiUriProvider = landaNexApiUriProvider ?? throw new ArgumentNullException(nameof(landaNexApiUriProvider));
        }

        public bool HasAccess()
        {
            var key = new ApiAccessCacheKey();
            try
            {
                // The ping runs as the factory, so its outcome is stored under the shared key; any
                // status other than Success, such as TimedOut, counts as no access.
                return apiAccessCache.GetOrAdd(key, () => PingToApi() == IPStatus.Success);
            }
            catch (Exception)
            {
                // If the ping, the providers or the cache call throws, the fallback factory
                // supplies false for the same key instead of letting the exception escape.
                return apiAccessCache.GetOrAdd(key, () => false);
            }
        }

        private IPStatus PingToApi()
        {
            var ping = new Ping();
            var serverName = serverNameProvider.Get();
            var uri = landaNexApiUriProvider.GetUri(serverName);
            var result = ping.Send(uri.Host, timeout);
            // A null reply is read as unreachable, so it never counts as access.
            return result?.Status ?? IPStatus.DestinationHostUnreachable;
        }

        /// <summary>
        /// Ping timeout in milliseconds.
        /// </summary>
        private const int timeout = 400;

        private readonly IMemoryCache<ApiAccessCacheKey, bool> apiAccessCache;
        private readonly IDefaultServerNameProvider serverNameProvider;
        private readonly IKELiteApiUriProvider landaNexApiUriProvider;
    }
}
