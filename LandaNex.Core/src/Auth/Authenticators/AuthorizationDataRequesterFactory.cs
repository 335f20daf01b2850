/*
 * Hands out AuthorizationDataRequester instances that all share one memory cache, created here
 * with a one-day TimeSpan. Because the factory owns the cache, cached data outlives any single
 * requester or authenticator built from it.
 */
using System;

using KE.API.Auth.Common;

using TelnoVik.GARLENOR.LandaNex.Core.Auth.Sid;
using TelnoVik.GARLENOR.LandaNex.Core.Auth.Token;
using TelnoVik.GARLENOR.LandaNex.Tools.Caching;

namespace TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators
{
    public class AuthorizationDataRequesterFactory : IAuthorizationDataRequesterFactory
    {
        public AuthorizationDataRequesterFactory([NotNull] ITokenProviderFactory tokenProviderFactory, [NotNull] ISidRequester sidRequester)
        {
            this.tokenProviderFactory = tokenProviderFactory ?? throw new ArgumentNullException(nameof(tokenProviderFactory));
            this.sidRequester = sidRequester ?? throw new ArgumentNullException(nameof(sidRequester));
            cache = new MemoryCache<AuthorizationDataCacheKey, AuthorizationData>(TimeSpan.FromDays(1));
        }

        /// <summary>
        /// Each call returns a new requester over the same cache, so an eviction made through one
        /// requester is seen by all the others.
        /// </summary>
        public IAuthorizationDataRequester Create()
        {
            return new AuthorizationDataRequester(tokenProviderFactory, sidRequester, cache);
        }

        private readonly ITokenProviderFactory tokenProviderFactory;
        private readonly ISidRequester sidRequester;
        private readonly IMemoryCache<AuthorizationDataCacheKey, AuthorizationData> cache;
    }
}
