/*
 * Decides how long to pause before retrying a failed channel task and when to drop it. Pauses come
 * from a table of seconds indexed by try count, and the last entry is reused for every later try.
 */
using System;
using Reporting.Api.Models.ClientModels;

namespace Reporting.Api.Client.Senders.ChannelHelpers
{
    /// <inheritdoc/>
    public class ChannelErrorTimeouter : IChannelErrorTimeouter
    {
        /// <summary>
        /// Default constructor accepts pause timeouts and maxRetryCount
        /// </summary>
        public ChannelErrorTimeouter(int[] timeouts, int maxRetryCount)
        {
            if (timeouts == null)
                throw new ArgumentNullException(nameof(timeouts));
            if (maxRetryCount <= 0)
                throw new ArgumentException("MaxRetryCount should be bigger than 0");
            if (timeouts.Length == 0)
                throw new ArgumentException("Timeouts length can not be null");
            this.timeouts = timeouts;
            this.maxRetryCount = maxRetryCount;
        }

        private readonly int[] timeouts;
        private readonly int maxRetryCount;

        /// <inheritdoc/>
        public TimeSpan GetNextPauseTime(int tryCount)
        {
            // Try 0 has no pause and try n uses entry n-1. With timeouts {1, 5, 30}, tries 1, 2, 3
            // and 7 wait 1, 5, 30 and 30 seconds.
            if (tryCount == 0)
                return TimeSpan.Zero;
            return TimeSpan.FromSeconds(timeouts[Math.Min(timeouts.Length - 1, tryCount - 1)]);
        }

        /// <inheritdoc/>
        public bool ShouldDequeue(int tryCount)
        {
            // With maxRetryCount 3, a task is dropped once it has been tried 3 or more times.
            return tryCount >= maxRetryCount;
        }
    }
}
