/*
 * Refreshes the account's permissions from the server when the cache has no entry for the account
 * or the cached entry is expired, and otherwise does nothing; the task always returns null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.UserPermissions
{
    public class UpdatePermissionsTask : Task
    {
        public UpdatePermissionsTask(IUserPermissionsCache permissionsCache, IUserPermissionsUpdater permissionsUpdater)
        {
            this.permissionsCache = permissionsCache;
            this.permissionsUpdater = permissionsUpdater;
        }

        protected override object DoExecute(IJob job)
        {
            var account = job.GetAccount();
            // The || short-circuits, so Get is called only for an account the cache contains.
            if (!permissionsCache.Contains(account) ||
                permissionsCache.Get(account).Expired)
                permissionsUpdater.UpdateFromServer(account, permissionsCache);
            return null;
        }

        [NotNull] private readonly IUserPermissionsUpdater permissionsUpdater;
        [NotNull] private readonly IUserPermissionsCache permissionsCache;
    }
}
