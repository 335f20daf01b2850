/*
 * Declares the permission-cache contract and the cached item. The item pairs a set of permission
 * names with an expiry moment fixed when the item is created.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IUserPermissionsCache
    {
        UserPermissionsCacheItem Get(IAccount account);

        UserPermissionsCacheItem GetAll();

        void AddOrUpdate(IAccount account, HashSet<string> permissionNames);
        void Remove(IAccount account);
        bool Contains(IAccount account);
    }

    public class UserPermissionsCacheItem
    {
        private static readonly TimeSpan DefaultExpirationTime = TimeSpan.FromMinutes(30);

        public UserPermissionsCacheItem(HashSet<string> permissions)
            : this(permissions, DefaultExpirationTime)
        {
        }

        public UserPermissionsCacheItem(HashSet<string> permissions, TimeSpan expirationTime)
        {
            this.permissions = permissions;
            // Computed once from local time. For example, an item built at 10:00 with the default
            // window reports Expired only after 10:30.
            validTo = DateTime.Now + expirationTime;
        }

        public bool HasPermission(string permissionName)
        {
            // A lookup against the stored set. The set is referenced, not copied, so later changes
            // to it by the caller show up here.
            return permissions.Contains(permissionName);
        }

        public bool Expired { get { return DateTime.Now > validTo; } }

        private readonly HashSet<string> permissions;
        private readonly DateTime validTo;
    }
}
