using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Caching
{
    /// <summary>
    /// Thread-safe key-value cache that keeps its entries in order of use: the most recently read
    /// or written entry first, the least recently used last in _IndexList.
    /// </summary>
    public class Cache<TKey, TValue>
    {
        public bool TryGetValue(TKey key, out TValue value)
        {
            lock(syncRoot)
            {
                CacheValue<TKey, TValue> cacheValue;
                if(!values.TryGetValue(key, out cacheValue))
                {
                    value = default(TValue);
                    return false;
                }
                value = cacheValue.Value;
                UpdateElementAccess(key, cacheValue);
                return true;
            }
        }

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                if(!TryGetValue(key, out value))
                    throw new KeyNotFoundException(string.Format("В кэше нет значения для ключа '{0}'", key));
                return value;
            }
            set
            {
                lock(syncRoot)
                {
                    CacheValue<TKey, TValue> cacheValue;
                    if(values.TryGetValue(key, out cacheValue))
                        cacheValue.Value = value;
                    else
                    {
                        cacheValue = new CacheValue<TKey, TValue>(value);
                        cacheValue.IndexRef = _IndexList.AddFirst(new KeyValuePair<TKey, CacheValue<TKey, TValue>>(key, cacheValue));
                        values.Add(key, cacheValue);
                    }
                    UpdateElementAccess(key, cacheValue);
                }
            }
        }

        public void Invalidate(TKey key)
        {
            lock(syncRoot)
                InvalidateUnlocked(key);
        }

        /// <summary>
        /// Marks the access time and moves the entry to the front of _IndexList; subclasses may
        /// evict after this.
        /// </summary>
        protected virtual void UpdateElementAccess(TKey key, CacheValue<TKey, TValue> cacheValue)
        {
            cacheValue.LastAccess = DateTime.Now;
            if(cacheValue.IndexRef == _IndexList.First)
                return;
            _IndexList.Remove(cacheValue.IndexRef);
            _IndexList.AddFirst(cacheValue.IndexRef);
        }

        /// <summary>
        /// Drops the least recently used entries until at most maxSize are left.
        /// </summary>
        protected void Expire(int maxSize)
        {
            lock(syncRoot)
            {
                while(_IndexList.Count > maxSize)
                    InvalidateUnlocked(_IndexList.Last.Value.Key);
            }
        }

        /// <summary>
        /// The caller holds the lock.
        /// </summary>
        protected void InvalidateUnlocked(TKey key)
        {
            CacheValue<TKey, TValue> cacheValue;
            if(!values.TryGetValue(key, out cacheValue))
                return;
            _IndexList.Remove(cacheValue.IndexRef);
            values.Remove(key);
        }

        protected readonly LinkedList<KeyValuePair<TKey, CacheValue<TKey, TValue>>> _IndexList = new LinkedList<KeyValuePair<TKey, CacheValue<TKey, TValue>>>();
        private readonly Dictionary<TKey, CacheValue<TKey, TValue>> values = new Dictionary<TKey, CacheValue<TKey, TValue>>();
        private readonly object syncRoot = new object();
    }
}
