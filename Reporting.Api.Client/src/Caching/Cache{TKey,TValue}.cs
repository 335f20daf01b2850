using System;
using System.Collections.Concurrent;

namespace Reporting.Api.Client.Caching
{
	/// <summary>
	/// Thread-safe store whose entries expire after the lifetime given when they were set.
	/// Get returns the default of TValue for a missing or expired key.
	/// </summary>
	internal class Cache<TKey, TValue>
	{
		private readonly ConcurrentDictionary<TKey, Entry> entries = new ConcurrentDictionary<TKey, Entry>();

		public TValue Get(TKey key)
		{
			Entry entry;
			// An expired entry stays until the key is set again.
			if (entries.TryGetValue(key, out entry) && entry.ExpiresAt > DateTime.UtcNow)
				return entry.Value;
			return default(TValue);
		}

		public void AddOrUpdate(TKey key, TValue value, int lifetimeSeconds)
		{
			entries[key] = new Entry(value, DateTime.UtcNow.AddSeconds(lifetimeSeconds));
		}

		private sealed class Entry
		{
			public Entry(TValue value, DateTime expiresAt)
			{
				Value = value;
				ExpiresAt = expiresAt;
			}

			public TValue Value { get; }

			public DateTime ExpiresAt { get; }
		}
	}
}
