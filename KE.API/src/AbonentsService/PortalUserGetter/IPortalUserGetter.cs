/*
 * Contract that returns the portal user's id as a Guid.
 */
using System;

namespace KE.API.AbonentsService.PortalUserGetter
{
    public interface IPortalUserGetter
    {
        Guid Get();
    }
}
