/*
 * Wraps the process-wide System.Runtime.Caching default cache as a typed store. Each instance
 * draws a fresh GUID at construction, and Convert prefixes every key with that id and the name, so
 * several instances share one underlying cache without reading each other's entries. Every write
 * goes through AddOrUpdate, which stamps an absolute expiry of now plus the configured lifetime.
 */
namespace LandaNex.Common.Tools.Caching
{
    using System;
    using System.Runtime.Caching;

    using Attributes;

    using Extensions;

    using JetBrains.Annotations;

    using Exceptions;

    [InstanceIsThreadSafe]
    public class MemoryCache<TKey, TValue> : IMemoryCache<TKey, TValue>
        where TKey : ICacheKey
    {
        private readonly string id;
        private readonly string name;
        private readonly TimeSpan cacheItemLifetime;

        /// <summary>
        /// 36500 days is about a hundred years, so entries effectively never expire by time.
        /// </summary>
        public MemoryCache([NotNull] string name) : this(name, TimeSpan.FromDays(36500))
        {
        }

        public MemoryCache([NotNull] string name, TimeSpan cacheItemLifetime)
        {
            // The id differs for every instance, even for two built with the same name, so their
            // entries never collide.
            id = Guid.NewGuid().ToNString();

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullOrWhitespaceException("name");
            }

            this.name = name;
            this.cacheItemLifetime = cacheItemLifetime;
        }

        [CanBeNull]
        public TValue GetOrDefault(TKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            
            // A missing or expired entry comes back as null and maps to default(TValue), so for
            // value types a miss looks the same as a stored zero.
            var valueAsObject = GetCache().Get(Convert(key));

            if (valueAsObject == null)
            {
                return default(TValue);
            }

            return (TValue) valueAsObject;
        }

        [NotNull]
        public TValue GetOrAdd(TKey key, [NotNull] TValue value)
        {
            // Wrapping the value in a closure lets both overloads share one path; the value is
            // stored only when the key is absent.
            return GetOrAdd(key, () => value);
        }

        [NotNull]
        public TValue GetOrAdd(TKey key, [NotNull] Func<TValue> createValue)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (createValue == null)
            {
                throw new ArgumentNullException("createValue");
            }

            var valueAsObject = GetCache().Get(Convert(key));

            if (valueAsObject == null)
            {
                // On a miss createValue runs and its result is stored through AddOrUpdate, which
                // throws ArgumentNullException if that result is null.
                return AddOrUpdate(key, createValue());
            } 
            
            return (TValue) valueAsObject;
        }

        [NotNull]
        public TValue AddOrUpdate(
            [NotNull] TKey key, 
            [NotNull] TValue value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Set replaces any existing entry and restarts its expiry from the current time.
            GetCache()
                .Set(
                    Convert(key), 
                    value, 
                    GetAbsoluteExpirationDateTime());

            return value;
        }

        public bool Contains(TKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            return GetCache().Contains(Convert(key));
        }

        public void Remove(TKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            GetCache().Remove(Convert(key));
        }

        private System.Runtime.Caching.MemoryCache GetCache()
        {
            return System.Runtime.Caching.MemoryCache.Default;
        }

        private string Convert(TKey key)
        {
            // An instance with id X and name Users maps a key whose Value is 42 to X-Users-42.
            return id + "-" + name + "-" + key.Value;
        }

        private DateTimeOffset GetAbsoluteExpirationDateTime()
        {
            // A ten-minute lifetime set at 12:00 UTC expires at 12:10 UTC, however often the entry
            // is read in between.
            return DateTimeOffset.UtcNow + cacheItemLifetime;
        }
    }
}
