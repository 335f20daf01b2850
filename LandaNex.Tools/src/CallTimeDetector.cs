/*
 * Rate-limits an action: Tick returns true on its first call and afterwards only when more than
 * maxCacheAgeTicks have passed since the last true result, which restarts the interval. The public
 * constructor reads DateTime.Now.Ticks, while the internal one takes any tick source.
 */
using System;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    [InstanceIsThreadSafe]
    public class CallTimeDetector
    {
        public CallTimeDetector(long maxCacheAgeTicks)
            : this(maxCacheAgeTicks, () => DateTime.Now.Ticks)
        {
        }

        internal CallTimeDetector(long maxCacheAgeTicks, [NotNull] Func<long> getCurrentTicks)
        {
            if(maxCacheAgeTicks <= 0)
                throw new ArgumentException("maxCacheAgeTicks <= 0", "maxCacheAgeTicks");
            if(getCurrentTicks == null)
                throw new ArgumentNullException("getCurrentTicks");
            this.maxCacheAgeTicks = maxCacheAgeTicks;
            this.getCurrentTicks = getCurrentTicks;
        }

        public bool Tick()
        {
            lock(syncRoot)
            {
                var ticksNow = getCurrentTicks();
                // Zero marks that Tick has never fired. The gap must strictly exceed the limit:
                // with a limit of 100 and the last true result at 1000, a tick at 1100 returns
                // false and one at 1101 returns true.
                if(lastClearCacheOperationTicks == 0 || ticksNow - lastClearCacheOperationTicks > maxCacheAgeTicks)
                {
                    lastClearCacheOperationTicks = ticksNow;
                    return true;
                }
            }
            return false;
        }

        private long lastClearCacheOperationTicks;
        private readonly long maxCacheAgeTicks;
        [NotNull]
        private readonly Func<long> getCurrentTicks;
        /// <summary>
        /// Static, so one lock is shared by every instance, not only this one.
        /// </summary>
        [NotNull]
        private static readonly object syncRoot = new object();
    }
}
