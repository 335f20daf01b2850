using System;

using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Accounts.POCOs
{
    /// <summary>
    /// An account; its organizations come only when it is asked for by its key.
    /// </summary>
    public class AccountDto
    {
        public Guid PortalUserId { get; set; }

        public Guid AbonentId { get; set; }

        public Guid UserId { get; set; }

        public string GroupName { get; set; }

        public OrganizationDto[] Organizations { get; set; }
    }
}
