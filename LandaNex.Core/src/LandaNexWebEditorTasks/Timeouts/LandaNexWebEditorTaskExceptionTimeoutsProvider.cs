/*
 * Supplies the retry timeout lists that the task executor indexes by failure count. Get reads a
 * single memory-cache entry under a fixed key. On a miss it requests the lists through the
 * LandaNex API client and caches the result. If that request throws, it logs the error and caches
 * built-in default lists instead. Because the defaults are cached as well, a failed request is not
 * repeated until the cache drops that entry.
 */
using System;

using LandaNex.Common.Tools.Extensions;

using Kontur.LandaNex.Api.Client.V1.LandaNexWebEditorTimeouts.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Timeouts
{
    public class LandaNexWebEditorTaskExceptionTimeoutsProvider : IKELiteWebEditorTaskExceptionTimeoutsProvider
    {
        public LandaNexWebEditorTaskExceptionTimeoutsProvider(
            [NotNull] IKELiteApiClientWithoutAuthenticationProvider landaNexApiClientProvider,
            [NotNull] global::LandaNex.Common.Tools.Caching.IMemoryCache<LandaNexWebEditorTimeoutsCacheKey, LandaNexWebEditorTimeoutsDTO> cache)
        {
            this.landaNexApiClientProvider =
                landaNexApiClientProvider
                ?? throw new ArgumentNullException(nameof(landaNexApiClientProvider));
            this.cache =
                cache
                ?? throw new ArgumentNullException(nameof(cache));
        }

        public LandaNexWebEditorTimeoutsDTO Get([NotNull] log4net.ILog log)
        {
            if (log == null)
                throw new ArgumentNullException(nameof(log));

            // A new key object on each call still hits the same entry, because every instance has
            // the same Value.
            var cacheKey = new LandaNexWebEditorTimeoutsCacheKey();
            var timeouts = cache.GetOrDefault(cacheKey);
            // The value returned by AddOrUpdate is what this call returns, whether it came from
            // the API or from the defaults.
            return timeouts ?? cache.AddOrUpdate(cacheKey, TryGet(log));
        }

        private LandaNexWebEditorTimeoutsDTO TryGet(log4net.ILog log)
        {
            try
            {
                // Any exception thrown here, from creating the client or from the request itself,
                // is caught below.
                return landaNexApiClientProvider
                    .GetOrCreate(null)
                    .V1
                    .LandaNexWebEditorTimeoutsClient
                    .Get();
            }
            catch (Exception e)
            {
                // The failure is only logged, so the executor always receives usable lists.
                log.Error("Error while trying to request exception timeouts for landanex webeditor task executor", e);
                return GetDefault();
            }
        }

        /// <summary>
        /// Builds fresh default lists. Task-data failures get 3 steps (5 min, 30 min, 1 day), after
        /// which the executor removes the task. Client failures get 8 × 15 s, then 8 × 30 s, then 1
        /// min, which is 17 entries, so from the 17th failure on the wait is 1 minute. Service and
        /// unknown failures get 8 × 15 s, 8 × 30 s, 4 × 1 min, 4 × 5 min, then 10 min, which is 25
        /// entries. Their first 24 waits add up to 120 + 240 + 240 + 1200 = 1800 s (30 minutes),
        /// and every later wait is 10 minutes.
        /// </summary>
        private LandaNexWebEditorTimeoutsDTO GetDefault()
        {
            return new LandaNexWebEditorTimeoutsDTO
                   {
                       TaskDataGettingExceptionTimeouts = new[]
                                                          {
                                                              TimeSpan.FromMinutes(5),
                                                              TimeSpan.FromMinutes(30),
                                                              TimeSpan.FromDays(1),
                                                          },
                       ClientExceptionTimeouts = new[]
                                                 {
                                                     TimeSpan.FromSeconds(15),
                                                     TimeSpan.FromSeconds(15),
                                                     TimeSpan.FromSeconds(15),
                                                     TimeSpan.FromSeconds(15),
                                                     TimeSpan.FromSeconds(15),
                                                     TimeSpan.FromSeconds(15),
                                                     TimeSpan.FromSeconds(15),
                                                     TimeSpan.FromSeconds(15),
                                                     TimeSpan.FromSeconds(30),
                                                     TimeSpan.FromSeconds(30),
                                                     TimeSpan.FromSeconds(30),
                                                     TimeSpan.FromSeconds(30),
                                                     TimeSpan.FromSeconds(30),
                                                     TimeSpan.FromSeconds(30),
                                                     TimeSpan.FromSeconds(30),
                                                     TimeSpan.FromSeconds(30),
                                                     TimeSpan.FromMinutes(1)
                                                 },
                       ServiceExceptionTimeouts = new[]
                                                  {
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromMinutes(1),
                                                      TimeSpan.FromMinutes(1),
                                                      TimeSpan.FromMinutes(1),
                                                      TimeSpan.FromMinutes(1),
                                                      TimeSpan.FromMinutes(5),
                                                      TimeSpan.FromMinutes(5),
                                                      TimeSpan.FromMinutes(5),
                                                      TimeSpan.FromMinutes(5),
                                                      TimeSpan.FromMinutes(10)
                                                  },
                       UnknownExceptionTimeouts = new[]
                                                  {
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(15),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromSeconds(30),
                                                      TimeSpan.FromMinutes(1),
                                                      TimeSpan.FromMinutes(1),
                                                      TimeSpan.FromMinutes(1),
                                                      TimeSpan.FromMinutes(1),
                                                      TimeSpan.FromMinutes(5),
                                                      TimeSpan.FromMinutes(5),
                                                      TimeSpan.FromMinutes(5),
                                                      TimeSpan.FromMinutes(5),
                                                      TimeSpan.FromMinutes(10)
                                                  },
                   };
        }

        /// <summary>
        /// This supplies the unauthenticated API client used for the timeouts request.
        /// </summary>
        private readonly IKELiteApiClientWithoutAuthenticationProvider landaNexApiClientProvider;
        /// <summary>
        /// This holds one timeouts object under a single fixed key, shared by all callers of this
        /// provider.
        /// </summary>
        private readonly global::LandaNex.Common.Tools.Caching.IMemoryCache<LandaNexWebEditorTimeoutsCacheKey, LandaNexWebEditorTimeoutsDTO> cache;
    }
}
