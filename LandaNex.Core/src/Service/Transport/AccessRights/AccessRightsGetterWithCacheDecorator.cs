/*
 * Wraps another access-rights getter with an in-memory cache, so lookups that share an abonent,
 * user, organization and gfv can reuse one result. The inner getter is handed to GetOrAdd as a
 * factory and runs only when the cache asks for it.
 */
using System;

using LandaNex.Common.Tools.Caching;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public class AccessRightsGetterWithCacheDecorator : IAccessRightsGetter
    {
        public AccessRightsGetterWithCacheDecorator(
            [NotNull] IAccessRightsGetter accessRightsGetter,
            [NotNull] IMemoryCache<AccessRightsCacheKey, AccessRight[]> accessRightsCache
        )
        {
            this.accessRightsGetter = accessRightsGetter ?? throw new ArgumentNullException(nameof(accessRightsGetter));
            this.accessRightsCache = accessRightsCache ?? throw new ArgumentNullException(nameof(accessRightsCache));
        }

        public AccessRight[] GetAccessRights(IAccount account, IOrganization organization, int gfv)
        {
            // No null checks are made here. A null account or organization fails with
            // NullReferenceException while the key is built, before the inner getter's own checks
            // are reached.
            var cacheKey = new AccessRightsCacheKey(account.AbonentId, account.UserId, organization.OrganizationId, gfv);
            // The key uses AbonentId and UserId, not the account key the inner getter sends to the
            // server. An exception from the inner getter surfaces from GetOrAdd.
            return accessRightsCache.GetOrAdd(cacheKey, () => accessRightsGetter.GetAccessRights(account, organization, gfv));
        }

        private readonly IAccessRightsGetter accessRightsGetter;
        private readonly IMemoryCache<AccessRightsCacheKey, AccessRight[]> accessRightsCache;
    }
}
