/*
 * Supplies an account's feature flags. Get looks them up in a memory cache keyed by account Id
 * and, on a miss, requests them from the LandaNex API and converts the answer. GetOrEmpty wraps
 * Get so that callers receive an Opportunities object even when the request fails.
 */
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Opportunities;
using LandaNex.Common.Tools.Caching;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities
{
    public class OpportunitiesProvider : IOpportunitiesProvider
    {
        private readonly IMemoryCache<OpportunitiesCacheKey, Opportunities> cache;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly IOpportunitiesConverter opportunitiesConverter;

        public OpportunitiesProvider([NotNull] IMemoryCache<OpportunitiesCacheKey, Opportunities> cache, [NotNull] IKELiteApiClientFactory landaNexApiClientFactory, [NotNull] IOpportunitiesConverter opportunitiesConverter)
        {
            this.cache = cache ?? throw new System.ArgumentNullException(nameof(cache));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new System.ArgumentNullException(nameof(landaNexApiClientFactory));
            this.opportunitiesConverter = opportunitiesConverter ?? throw new System.ArgumentNullException(nameof(opportunitiesConverter));
        }

        public Opportunities GetOrEmpty(IAccount account)
        {
            try
            {
                return Get(account);
            }
            catch
            {
                // Any exception leads here, including ArgumentNullException for a null account and
                // any failing API call. The caller then gets the converter's defaults, where only
                // LandaNexPFRCanCheck is true. This fallback is built outside the cache, so the
                // next call tries Get again.
                return opportunitiesConverter.Convert(null);
            }
        }

        public Opportunities Get(IAccount account)
        {
            if(account == null)
                throw new System.ArgumentNullException("account");
            return cache.GetOrAdd(new OpportunitiesCacheKey(account), () => Request(account));
        }

        /// <summary>
        /// Get passes an IAccount here and the call compiles, so an IAccount can be used as an
        /// IServerAccount. A new API client is created for the account on every cache miss.
        /// </summary>
        private Opportunities Request(IServerAccount account)
        {
            IOpportunitiesClient client = this.landaNexApiClientFactory.CreateFor(account).V1.OpportunitiesClient;

            // The API identifies the user by portal user, abonent and user ids together, while the
            // cache key uses only account.Id.
            var accountKey = new AccountKey(account.PortalUserId, account.AbonentId, account.UserId);
            var dto = client.GetOpportunities(accountKey);
            return opportunitiesConverter.Convert(dto);
        }
    }
}
