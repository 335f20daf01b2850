/*
 * Returns the session id for a server account, holding it in an in-memory cache keyed by the
 * thumbprint of the account's certificate. To get a missing id, a provider is created for the
 * account and asked for an id with the certificate. Invalidation removes the entry first, so the
 * lookup that follows cannot return the old id from the cache.
 */
using System;
using LandaNex.Common.Tools.Caching;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid
{
    public class SidRequester : ISidRequester
    {
        public SidRequester([NotNull] ISessionIdProviderFactory sessionIdProviderFactory, [NotNull] IMemoryCache<SessionIdCacheKey, string> sessionIdCache)
        {
            this.sessionIdProviderFactory = sessionIdProviderFactory ?? throw new ArgumentNullException(nameof(sessionIdProviderFactory));
            this.sessionIdCache = sessionIdCache ?? throw new ArgumentNullException(nameof(sessionIdCache));
        }

        public string Request(IServerAccount account, bool invalidate)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));

            // Building the key throws if the account has no certificate, before the cache is
            // touched.
            var sessionIdCacheKey = new SessionIdCacheKey(account);

            if(invalidate)
                sessionIdCache.Remove(sessionIdCacheKey);

            return sessionIdCache.GetOrAdd(sessionIdCacheKey, () => sessionIdProviderFactory.Create(account).GetSessionId(account.Certificate));
        }

        private readonly ISessionIdProviderFactory sessionIdProviderFactory;
        private readonly IMemoryCache<SessionIdCacheKey, string> sessionIdCache;
    }
}
