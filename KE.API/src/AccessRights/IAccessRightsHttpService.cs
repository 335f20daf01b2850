/*
 * Contract for fetching the access-right names a user has for one organization and gfv.
 */
using System;

namespace KE.API.AccessRights
{
    public interface IAccessRightsHttpService
    {
        string[] GetAccessRights(Guid abonentId, Guid userId, Guid organizationId, int gfv);
    }
}
