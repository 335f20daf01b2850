/*
 * Refreshes an account's permissions in the given cache using data from the server.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.UserPermissions
{
    public interface IUserPermissionsUpdater
    {
        void UpdateFromServer(IAccount account, IUserPermissionsCache permissionsCache);
    }
}
