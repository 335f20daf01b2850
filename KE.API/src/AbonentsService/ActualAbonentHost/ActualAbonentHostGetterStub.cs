/*
 * Getter that makes no request and hands back the caller's defaultServerName as the actual host.
 */
using System;

namespace KE.API.AbonentsService.ActualAbonentHost
{
    public class ActualAbonentHostGetterStub : IActualAbonentHostGetter
    {
        public string Get(Guid abonentId, Guid userId, string defaultServerName)
        {
            return defaultServerName;
        }
    }
}
