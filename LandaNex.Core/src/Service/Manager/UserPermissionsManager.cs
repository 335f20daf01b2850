/*
 * Keeps permission names for each account in the database through the NHibernate service, with
 * each row pairing an account id with one name. Each per-account method first loads that account's
 * rows with one filtered query, then compares names in memory. Adding methods save only names not
 * yet stored, and removals delete the row objects that were loaded. GetAllPermissions is the only
 * method that reads rows for every account.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <summary>
    /// Stores named permissions per account, one row per account and name.
    /// </summary>
    public class UserPermissionsManager : IUserPermissionsManager
    {
        private readonly INHibernateService hibernateService;

        public UserPermissionsManager([NotNull] INHibernateService hibernateService)
        {
            // A null service is rejected when the manager is constructed, not later at the first
            // query.
            this.hibernateService = hibernateService ?? throw new ArgumentNullException("hibernateService");
        }

        public bool Get(IAccount account, string permissionName)
        {
            if (account == null)
                throw new ArgumentNullException("account");

            if (permissionName == null)
                throw new ArgumentNullException("permissionName");

            var userPermissions = GetUserPermissions(account);
            // Name matching is ordinal and case-sensitive, as in the default HashSet comparer.
            return GetPermissionNames(userPermissions).Contains(permissionName);
        }

        public void Set(IAccount account, string permissionName)
        {
            if (account == null)
                throw new ArgumentNullException("account");

            if (permissionName == null)
                throw new ArgumentNullException("permissionName");

            // Skips saving when the name is already present, so repeated calls don't create
            // duplicate rows.
            var permission = GetUserPermissions(account).FirstOrDefault(x => x.Name == permissionName);
            if (permission != null)
                return;

            permission = new UserPermission(account.Id, permissionName);
            hibernateService.Save(permission);
        }

        public void Remove(IAccount account, string permissionName)
        {
            if (account == null)
                throw new ArgumentNullException("account");

            if (permissionName == null)
                throw new ArgumentNullException("permissionName");

            // Removes only the first match; a name absent for the account is a no-op.
            var permission = GetUserPermissions(account).FirstOrDefault(x => x.Name == permissionName);
            if (permission != null)
                hibernateService.Remove(permission);
        }

        public HashSet<string> GetAllPermissions()
        {
            // Loads every permission row of every account with no filter, and the set merges names
            // that several accounts share, so the result lists each name in use once.
            return GetPermissionNames(hibernateService.ExecuteQuery<UserPermission>(new SelectObjectListQuery(typeof(UserPermission))));
        }

        public HashSet<string> GetPermissions(IAccount account)
        {
            if (account == null)
                throw new ArgumentNullException("account");

            return GetPermissionNames(GetUserPermissions(account));
        }

        /// <summary>
        /// Makes the stored names of the account equal to the given set: rows of other names are
        /// removed, missing names are added.
        /// </summary>
        public void SetPermissions(IAccount account, HashSet<string> permissionNames)
        {
            if (account == null)
                throw new ArgumentNullException("account");

            if (permissionNames == null)
                throw new ArgumentNullException("permissionNames");

            var userPermissions = GetUserPermissions(account);
            // Both loops work from the list loaded just above, so names removed here are not added
            // back below, and kept names are not saved twice. Example: stored {A, B} and requested
            // {B, C} removes A, saves C and leaves B unchanged. An empty requested set removes
            // every row of the account.
            foreach (var permission in userPermissions.Where(x => !permissionNames.Contains(x.Name)))
                hibernateService.Remove(permission);
            foreach (var permissionName in permissionNames.Except(GetPermissionNames(userPermissions)))
                hibernateService.Save(new UserPermission(account.Id, permissionName));
        }

        private List<UserPermission> GetUserPermissions(IAccount account)
        {
            // The query filters on the account id field and sets no order, so the first match that
            // Set and Remove pick depends on the order the service returns rows in.
            var query = new SelectObjectListQuery(typeof(UserPermission))
            {
                WhereExpression = DbExpression.FieldExpression(UserPermission.AccountIdField, SqlOperator.Equal, account.Id)
            };

            return hibernateService.ExecuteQuery<UserPermission>(query);
        }

        private HashSet<string> GetPermissionNames(IEnumerable<UserPermission> permissions)
        {
            // Several rows with the same name become one entry here, so callers cannot tell
            // duplicates apart.
            return new HashSet<string>(permissions.Select(x => x.Name));
        }
    }
}
