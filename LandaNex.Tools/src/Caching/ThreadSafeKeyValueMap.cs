/*
 * Wraps a dictionary so that every read, including Contains and the Values snapshot, holds the
 * read lock, and every change holds the write lock of one ReaderWriterLockSlim. GetOrAddIfNull
 * pairs a locked lookup with a separately locked AddOrUpdate, so concurrent misses on one key may
 * each create a value, and the last one stays stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Caching
{
    [InstanceIsThreadSafe]
    public class ThreadSafeKeyValueMap<TKey, TValue>
    {
        [NotNull]
        private readonly ReaderWriterLockSlim mapSyncRoot = new ReaderWriterLockSlim();

        [NotNull]
        private readonly Dictionary<TKey, TValue> map = new Dictionary<TKey, TValue>();

        public ThreadSafeKeyValueMap()
        {
        }

        /// <summary>
        /// Makes a cache-updating call.
        /// </summary>
        public TValue GetOrAddIfNull([NotNull] TKey key, Func<TValue> createValue)
        {
            // Any stored entry counts as a hit, even one whose value is null; only an absent key
            // reaches the factory.
            if (TryGetValue(key, out var value))
            {
                return value;
            }

            return AddOrUpdate(key, createValue);
        }

        public TValue AddOrUpdate([NotNull] TKey key, Func<TValue> createValue)
        {
            mapSyncRoot.EnterWriteLock();
            try
            {
                // Unlike MemoryCache, this runs the factory inside the write lock, which blocks
                // all readers meanwhile. A factory that calls back into this map throws
                // LockRecursionException, because the lock is created without recursion support.
                var newValue = createValue();
                map[key] = newValue;
                return newValue;
            }
            finally
            {
                mapSyncRoot.ExitWriteLock();
            }
        }

        public void AddOrUpdate([NotNull] TKey key, TValue value)
        {
            // The closure captures the given value, so this overload stores it under the same
            // write-lock rules.
            AddOrUpdate(key, () => value);
        }

        public bool Contains([NotNull] TKey key)
        {
            mapSyncRoot.EnterReadLock();
            try
            {
                return map.ContainsKey(key);
            }
            finally
            {
                mapSyncRoot.ExitReadLock();
            }
        }

        public bool TryGetValue([NotNull] TKey key, out TValue value)
        {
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

        public bool Remove([NotNull] TKey key)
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

        public IList<TValue> Values
        {
            get
            {
                mapSyncRoot.EnterReadLock();
                try
                {
                    // Copies the values while the read lock is held, so callers can iterate after
                    // the lock is released and later changes do not appear.
                    return map.Values.ToList();
                }
                finally
                {
                    mapSyncRoot.ExitReadLock();
                }
            }
        }
    }
}
