/*
 * Cache key for an account's stored selector result, built like OpportunitiesCacheKey from the
 * account Id via ToNString. Being a separate type, it keys its own boolean cache, apart from the
 * opportunities cache.
 */
using JetBrains.Annotations;
using LandaNex.Common.Tools.Caching;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities
{
    public class StatSeparateSubdivisionOrgCacheKey : ICacheKey
    {
        public StatSeparateSubdivisionOrgCacheKey([NotNull] IAccount account)
        {
            if(account == null)
                throw new System.ArgumentNullException("account");

            Value = account.Id.ToNString();
        }

        public string Value { get; }
    }
}
