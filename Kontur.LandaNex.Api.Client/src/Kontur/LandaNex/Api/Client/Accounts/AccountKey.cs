using System;

namespace Kontur.LandaNex.Api.Client.Accounts
{
    /// <summary>
    /// In routes an account key is its three ids in "N" form joined by dashes: "{portalUserId}-{abonentId}-{userId}".
    /// </summary>
    public class AccountKey : IAccountKey
    {
        public AccountKey(Guid portalUserId, Guid abonentId, Guid userId)
        {
            PortalUserId = portalUserId;
            AbonentId = abonentId;
            UserId = userId;
        }

        public Guid PortalUserId { get; }

        public Guid AbonentId { get; }

        public Guid UserId { get; }

        public override string ToString()
        {
            return PortalUserId.ToString("N") + "-" + AbonentId.ToString("N") + "-" + UserId.ToString("N");
        }
    }
}
