/*
 * Limits sends with a bucket that starts full at maxSize tokens and refills linearly, so an empty
 * bucket is full again after resetTime. CanSend refills the bucket and then checks capacity, and
 * WasSent refills it and then takes tokens. There is no locking here; ChannelQueue calls both
 * methods under its own lock.
 */
using System;
using Reporting.Api.Models.ClientModels;

namespace Reporting.Api.Client.Senders.ChannelThrottlers
{
    /// <summary>
    /// Limits outgoing events count per second.
    /// </summary>
    public class LeakyBucketThrottler : IThrottler
    {
        public LeakyBucketThrottler(int maxSize, TimeSpan resetTime)
        {
            if (resetTime <= TimeSpan.Zero)
                throw new ArgumentException("resetTime should be bigger than 0");
            if (maxSize <= 0)
                throw new ArgumentException("maxSize should be bigger than 0");
            this.maxSize = maxSize;
            this.resetTime = resetTime;
            currentSize = maxSize;
            // For example, maxSize 100 with a 10-second resetTime refills 10 tokens per second.
            resetPerSecond = maxSize / resetTime.TotalSeconds;
            latestDateTime = DateTime.Now;
        }

        private DateTime latestDateTime;
        private int currentSize;
        private readonly double resetPerSecond;
        private readonly int maxSize;
        private readonly TimeSpan resetTime;

        /// <inheritdoc/>
        public bool CanSend(int count)
        {
            if (count <= 0)
                return true;
            UpdateSize();
            // A batch larger than the bucket goes once the bucket is full.
            return currentSize - Math.Min(count, maxSize) >= 0;
        }

        /// <inheritdoc/>
        public void WasSent(int count)
        {
            if (count <= 0)
                return;
            UpdateSize();
            // Can drop below zero after a batch larger than the bucket, so later sends wait until
            // refilling brings it back up.
            currentSize -= count;
        }

        private void UpdateSize()
        {
            var now = DateTime.Now;
            // Truncated to whole tokens; for example, 0.35 seconds at 10 tokens per second
            // restores 3.
            var restored = (int)((now - latestDateTime).TotalSeconds * resetPerSecond);
            // When no whole token has built up and the bucket is not full, latestDateTime is kept
            // so that fractions keep adding up across calls. When the bucket is full the timestamp
            // moves anyway, so idle time spent full is not counted later.
            if (restored <= 0 && currentSize < maxSize)
                return;
            currentSize = Math.Min(maxSize, currentSize + restored);
            latestDateTime = now;
        }
    }
}
