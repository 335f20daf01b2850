/*
 * The answer of PortalUserClient.Get, carrying only the user's Guid.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.PortalUser.POCOs
{
    public class PortalUserDTO
    {
        public Guid Id { get; set; }
    }
}
