/*
 * Declares a keyed in-memory cache with get-or-add, add-or-update, lookup, removal and clearing.
 * The interface is marked obsolete, and its message names MemoryCache from LandaNex.Common.Tools
 * as the replacement.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Caching
{
	[Obsolete("Use MemoryCache from LandaNex.Common.Tools")]
	public interface IMemoryCache<TKey, TValue>
	{
		TValue GetOrAdd([NotNull] TKey key, [NotNull] Func<TValue> createValue);

		[Obsolete("Метод имеет баг, если clearCacheDetector != null")]
		TValue AddOrUpdate([NotNull] TKey key, [NotNull] Func<TValue> createValue);

		bool Contains([NotNull] TKey key);

		bool TryGetValue([NotNull] TKey key, out TValue value);

		bool Remove([NotNull] TKey key);

		void Clear();
	}
}
