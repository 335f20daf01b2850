/*
 * Caches each account's permission set in a thread-safe map keyed by the account's Id. It also
 * keeps one aggregate set for all accounts under a fixed key in the same map. When an entry is
 * missing, a loader opens a session container, resolves IUserPermissionsManager, wraps the
 * returned names in a UserPermissionsCacheItem and returns that item to the map. AddOrUpdate lets
 * callers push a fresh set without touching the database. Remove and Contains work only on
 * per-account entries.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Caching;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class UserPermissionsCache : IUserPermissionsCache
    {
        public UserPermissionsCache([NotNull] ISessionContainerFactory containerFactory)
        {
            this.containerFactory = containerFactory;
        }

        public UserPermissionsCacheItem Get(IAccount account)
        {
            // The loader lambda captures this account, so a miss loads only this account's
            // permissions rather than the aggregate set.
            return internalCache.GetOrAddIfNull(account.Id, () => GetUserPermissionsFromDatabase(account));
        }

        public UserPermissionsCacheItem GetAll()
        {
            // The aggregate entry shares the map with per-account entries. Remove and Contains
            // never reach it, because they take an account and so use that account's Id as the
            // key.
            return internalCache.GetOrAddIfNull(ALL_ACCOUNTS_CACHE_KEY, GetAllUserPermissionsFromDatabase);
        }

        public void AddOrUpdate(IAccount account, HashSet<string> permissionNames)
        {
            // Each call builds a new item, so its validity window restarts from the current time,
            // 30 minutes by default.
            internalCache.AddOrUpdate(account.Id, new UserPermissionsCacheItem(permissionNames));
        }

        public void Remove(IAccount account)
        {
            // With the entry gone, the next Get finds no item and goes through the database loader
            // again.
            internalCache.Remove(account.Id);
        }

        public bool Contains(IAccount account)
        {
            return internalCache.Contains(account.Id);
        }

        private UserPermissionsCacheItem GetAllUserPermissionsFromDatabase()
        {
            // The container is disposed when the using block ends, so the manager must finish
            // GetAllPermissions before the item is returned.
            using (ISessionContainer container = containerFactory.GetSessionContainer())
            {
                return new UserPermissionsCacheItem(
                    container
                        .Get<IUserPermissionsManager>()
                        .GetAllPermissions());
            }
        }

        private UserPermissionsCacheItem GetUserPermissionsFromDatabase(IAccount account)
        {
            using (ISessionContainer container = containerFactory.GetSessionContainer())
            {
                return new UserPermissionsCacheItem(
                    container
                        .Get<IUserPermissionsManager>()
                        .GetPermissions(account));
            }
        }

        [NotNull]
        private readonly ISessionContainerFactory containerFactory;

        /// <summary>
        /// The map holds per-account entries and the single aggregate entry side by side, keyed by
        /// Guid.
        /// </summary>
        [NotNull]
        private readonly ThreadSafeKeyValueMap<Guid, UserPermissionsCacheItem> internalCache = new ThreadSafeKeyValueMap<Guid, UserPermissionsCacheItem>();

        /// <summary>
        /// A fixed Guid reserved for the aggregate entry. It must not equal any account Id, or the
        /// two entries would overwrite each other.
        /// </summary>
        private static readonly Guid ALL_ACCOUNTS_CACHE_KEY = new Guid("10000000-1234-5665-4321-000000000001");
    }

    [Obsolete("Мы пытаемся перейти на новый сервис OpportunitiesProvider")]
    public static class UserPermissionNames
    {
        /// <summary>
        /// Each constant's value equals its own name. HasPermission is called with these string
        /// values.
        /// </summary>
        public const string AccessRightsEnabled = "AccessRightsEnabled";
        public const string StatSeparateSubdivisionOrgSelector = "StatSeparateSubdivisionOrgSelector";
    }
}
