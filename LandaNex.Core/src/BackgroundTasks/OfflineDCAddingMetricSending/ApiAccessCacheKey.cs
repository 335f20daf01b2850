/*
 * Fixed cache key: every instance has the same Value, so all callers share one cached entry.
 */
using LandaNex.Common.Tools.Caching;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public class ApiAccessCacheKey : ICacheKey
    {
        public ApiAccessCacheKey()
        {
            Value = "CommonApiAccessKey";
        }

        public string Value { get; }
    }
}
