/*
 * Caches values per key. Get receives a delegate that produces the value, IsCached reports whether
 * a key is held, and Clear drops one key or all of them.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface ICachedDataRetriever<T1, T2>
    {
        bool IsCached(T1 key);

        [CanBeNull]
        T2 Get([NotNull] T1 key, [NotNull] Func<T2> valueRetriever);

        void Clear(T1 key);

        void Clear();
    }
}
