/*
 * Typed cache contract keyed by ICacheKey. The in modifier makes TKey contravariant, so a cache
 * accepting a base key type can be used wherever one for a derived key type is expected.
 */
namespace LandaNex.Common.Tools.Caching
{
    using System;

    using JetBrains.Annotations;

    public interface IMemoryCache<in TKey, TValue>
        where TKey : ICacheKey
    {
        [CanBeNull]
        TValue GetOrDefault([NotNull] TKey key);

        [NotNull]
        TValue GetOrAdd([NotNull] TKey key, [NotNull] TValue value);

        [NotNull]
        TValue GetOrAdd([NotNull] TKey key, [NotNull] Func<TValue> createValue);

        [NotNull]
        TValue AddOrUpdate([NotNull] TKey key, [NotNull] TValue value);

        bool Contains([NotNull] TKey key);

        void Remove([NotNull] TKey key);
    }
}
