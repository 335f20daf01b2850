/*
 * Builds per-account access-rights inquirers that all share one cache. Each CreateFor call creates
 * an API client for the account and wraps its access-rights client in a getter. The caching
 * decorator goes around that getter, and the result is handed to a new inquirer. The cache is
 * created in the constructor and lives as long as the factory, so a result cached through one
 * inquirer is visible to every other inquirer from the same factory.
 */
using System;

using LandaNex.Common.Tools.Caching;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public class AccessRightsInquirerFactory : IAccessRightsInquirerFactory
    {
        public AccessRightsInquirerFactory(
            [NotNull] IOpportunitiesProvider opportunitiesProvider,
            [NotNull] IGfvGetter gfvGetter,
            [NotNull] IKELiteApiClientFactory landaNexApiClientFactory,
            [NotNull] IAccessRightsConverter accessRightsConverter
        )
        {
            this.opportunitiesProvider = opportunitiesProvider ?? throw new ArgumentNullException(nameof(opportunitiesProvider));
            this.gfvGetter = gfvGetter ?? throw new ArgumentNullException(nameof(gfvGetter));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
            this.accessRightsConverter = accessRightsConverter ?? throw new ArgumentNullException(nameof(accessRightsConverter));
            // Created once per factory, not once per call, with the name "AccessRights" and a
            // one-minute time span.
            accessRightsCache = new MemoryCache<AccessRightsCacheKey, AccessRight[]>("AccessRights", TimeSpan.FromMinutes(1));
        }

        public IAccessRightsInquirer CreateFor(IAccount account)
        {
            // Unlike the inquirer and the decorator it builds, this method rejects a null account
            // up front.
            if (account == null)
                throw new ArgumentNullException(nameof(account));

            // The API client is bound to this account, while the cache key is later built from
            // whatever account is passed to HasAccessRights.
            var accessRightsGetter = new AccessRightsGetter(landaNexApiClientFactory.CreateFor(account).V1.AccessRightsClient, accessRightsConverter);
            var accessRightsGetterWithCacheDecorator = new AccessRightsGetterWithCacheDecorator(accessRightsGetter, accessRightsCache);
            return new AccessRightsInquirer(opportunitiesProvider, gfvGetter, accessRightsGetterWithCacheDecorator);
        }

        private readonly IOpportunitiesProvider opportunitiesProvider;
        private readonly IGfvGetter gfvGetter;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly IAccessRightsConverter accessRightsConverter;
        private readonly MemoryCache<AccessRightsCacheKey, AccessRight[]> accessRightsCache;
    }
}
