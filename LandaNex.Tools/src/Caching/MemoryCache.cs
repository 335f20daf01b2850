/*
 * Keeps key/value pairs in a dictionary guarded by one reader-writer lock, with reads under the
 * read lock and writes under the write lock. An optional detector is polled on every lookup. When
 * it answers true, the whole map is emptied before the lookup runs, so GetOrAdd and Contains can
 * also trigger a clear. The TimeSpan constructor uses as its detector the Tick method of a
 * CallTimeDetector built from the span's ticks.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Caching
{
    [Obsolete("Use MemoryCache from LandaNex.Common.Tools")]
    public class MemoryCache<TKey, TValue> : IMemoryCache<TKey, TValue>
    {
        [NotNull]
        private readonly ReaderWriterLockSlim mapSyncRoot = new ReaderWriterLockSlim();

        [NotNull]
        private readonly Dictionary<TKey, TValue> map = new Dictionary<TKey, TValue>();

        private readonly Func<bool> clearCacheDetector;

        public MemoryCache(TimeSpan timeSpan)
            : this(new CallTimeDetector(timeSpan.Ticks).Tick)
        {
        }

        public MemoryCache(Func<bool> clearCacheDetector = null)
        {
            this.clearCacheDetector = clearCacheDetector;
        }

        /// <summary>
        /// The lookup and the insert take the lock separately, so two callers missing the same key
        /// may both run createValue, and the later write wins.
        /// </summary>
        public TValue GetOrAdd(TKey key, Func<TValue> createValue)
        {
            if (TryGetValue(key, out var value))
            {
                return value;
            }
            return AddOrUpdate(key, createValue);
        }

        public TValue AddOrUpdate(TKey key, Func<TValue> createValue)
        {
            // The factory runs before the write lock is taken, so a slow factory blocks no
            // readers, and one that throws leaves the map untouched.
            var newValue = createValue();
            mapSyncRoot.EnterWriteLock();
            try
            {
                map[key] = newValue;
                return newValue;
            }
            finally
            {
                mapSyncRoot.ExitWriteLock();
            }
        }

        public bool Contains(TKey key)
        {
            return TryGetValue(key, out _);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            if (clearCacheDetector != null)
            {
                if (clearCacheDetector())
                {
                    Clear();
                }
            }

            mapSyncRoot.EnterReadLock();
            try
            {
                return map.TryGetValue(key, out value);
            }
            finally
            {
                mapSyncRoot.ExitReadLock();
            }
        }

        public bool Remove(TKey key)
        {
            mapSyncRoot.EnterWriteLock();
            try
            {
                return map.Remove(key);
            }
            finally
            {
                mapSyncRoot.ExitWriteLock();
            }
        }

        public void Clear()
        {
            mapSyncRoot.EnterWriteLock();
            try
            {
                map.Clear();
            }
            finally
            {
                mapSyncRoot.ExitWriteLock();
            }
        }
    }
}
