/*
 * Returns token and sid data for an account from a memory cache keyed by certificate, fetching
 * both on a miss. Get can evict the entry first. GetOrAdd then runs Authenticate only when no
 * entry is present, so a cached pair is reused until it is invalidated.
 */
using System;

using KE.API.Auth.Common;

using TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid;
using TelnoVik.GARLENOR.LandaNex.Core.Auth.Token;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Caching;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators
{
    public class AuthorizationDataRequester : IAuthorizationDataRequester
    {
        public AuthorizationDataRequester(
            [NotNull] ITokenProviderFactory tokenProviderFactory,
            [NotNull] ISidRequester sidRequester,
            [NotNull] IMemoryCache<AuthorizationDataCacheKey, AuthorizationData> cache)
        {
            this.tokenProviderFactory = tokenProviderFactory ?? throw new ArgumentNullException(nameof(tokenProviderFactory));
            this.sidRequester = sidRequester ?? throw new ArgumentNullException(nameof(sidRequester));
            this.cache = cache ?? throw new ArgumentNullException(nameof(cache));
        }

        public AuthorizationData Get(IServerAccount account, bool invalidate)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            // Throws ArgumentException if the account has no certificate, before the cache is
            // touched.
            var key = new AuthorizationDataCacheKey(account);
            if (invalidate)
            {
                // Eviction must come before GetOrAdd; otherwise the stale entry would be returned
                // and Authenticate skipped.
                cache.Remove(key);
            }

            return cache.GetOrAdd(key, () => Authenticate(account, invalidate));
        }

        private AuthorizationData Authenticate(IServerAccount account, bool invalidate)
        {
            var token = tokenProviderFactory.Create(account).GetToken(account.Certificate);
            // The invalidate flag is forwarded to the sid request as well. Token and sid are
            // fetched together, so a cache entry always holds both.
            var sid = sidRequester.Request(account, invalidate);

            // The raw token bytes are stored as Base64 text.
            return new AuthorizationData(Convert.ToBase64String(token), sid);
        }

        private readonly ITokenProviderFactory tokenProviderFactory;
        private readonly ISidRequester sidRequester;
        private readonly IMemoryCache<AuthorizationDataCacheKey, AuthorizationData> cache;
    }
}
