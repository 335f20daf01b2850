/*
 * Contract for finding a user's server from the abonent id, the user id and a fallback name.
 */
using System;

namespace KE.API.AbonentsService.ActualAbonentHost
{
    public interface IActualAbonentHostGetter
    {
        string Get(Guid abonentId, Guid userId, string defaultServerName);
    }
}
