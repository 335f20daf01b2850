/*
 * Declares named permissions per account. A caller can test, grant or revoke one name, read all
 * known names or one account's names as sets, and replace an account's whole set at once.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IUserPermissionsManager
    {
        bool Get([NotNull] IAccount account, [NotNull] string permissionName);
        void Set([NotNull] IAccount account, [NotNull] string permissionName);
        void Remove([NotNull] IAccount account, [NotNull] string permissionName);
        HashSet<string> GetAllPermissions();
        HashSet<string> GetPermissions([NotNull] IAccount account);
        void SetPermissions([NotNull] IAccount account, [NotNull] HashSet<string> permissionNames);
    }
}
