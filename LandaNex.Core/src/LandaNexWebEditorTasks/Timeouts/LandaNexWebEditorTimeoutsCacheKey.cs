/*
 * A fixed cache key. Every instance returns the same Value, so all callers share one timeouts
 * cache entry.
 */
using LandaNex.Common.Tools.Caching;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Timeouts
{
    public class LandaNexWebEditorTimeoutsCacheKey : ICacheKey
    {
        public string Value => "52835b05b2ec47c9a61759fdbddf4503";
    }
}
