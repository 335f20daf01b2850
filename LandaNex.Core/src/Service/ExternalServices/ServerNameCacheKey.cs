/*
 * Cache key for per-server entries; its Value is the server name, with null stored as an empty
 * string.
 */
using LandaNex.Common.Tools.Caching;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices
{
    public class ServerNameCacheKey : ICacheKey
    {
        public ServerNameCacheKey(string serverName)
        {
            Value = serverName ?? string.Empty;
        }

        public string Value { get; }
    }
}
