/*
 * Loads the account's permissions from the abonents HTTP service, stores them through the
 * permissions manager, and then puts them into the cache passed in.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.UserPermissions
{
    public class UserPermissionsUpdater : IUserPermissionsUpdater
    {
        public UserPermissionsUpdater(IWebTransportFactory webTransportFactory, IUserPermissionsManager userPermissionsManager)
        {
            this.webTransportFactory = webTransportFactory;
            this.userPermissionsManager = userPermissionsManager;
        }

        public void UpdateFromServer(IAccount account, IUserPermissionsCache permissionsCache)
        {
            // If this call or SetPermissions throws, the cache is left unchanged.
            // UpdatePermissionsTask then still sees the account as missing or expired and would
            // try again when it next runs.
            var permissions = webTransportFactory.CreateAbonentsHttpService(account).GetPermissions();
            userPermissionsManager.SetPermissions(account, permissions);
            permissionsCache.AddOrUpdate(account, permissions);
        }

        [NotNull] private readonly IWebTransportFactory webTransportFactory;
        [NotNull] private readonly IUserPermissionsManager userPermissionsManager;
    }
}
