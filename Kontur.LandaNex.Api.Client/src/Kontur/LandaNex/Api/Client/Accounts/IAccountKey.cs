using System;

namespace Kontur.LandaNex.Api.Client.Accounts
{
    /// <summary>
    /// Names an account on the server by its portal user, abonent and user; ToString gives its form in routes.
    /// </summary>
    public interface IAccountKey
    {
        Guid PortalUserId { get; }

        Guid AbonentId { get; }

        Guid UserId { get; }
    }
}
