/*
 * Checks the in-memory cache: GetOrAdd runs its factory only when the key is missing, and two
 * caches with the same name keep separate entries. It also checks that Remove drops an entry and
 * that a blank name is refused.
 */
using LandaNex.Common.Tools.Caching;
using LandaNex.Common.Tools.Exceptions;
using Xunit;

namespace LandaNex.Common.Tools.Tests
{
    public class MemoryCacheTests
    {
        private sealed class Key : ICacheKey
        {
            public Key(string value)
            {
                Value = value;
            }

            public string Value { get; }
        }

        [Fact]
        public void ValuesAreStoredOncePerKeyAndKeptApartPerCacheInstance()
        {
            var cache = new MemoryCache<Key, string>("users");
            var other = new MemoryCache<Key, string>("users");

            Assert.Equal("first", cache.GetOrAdd(new Key("42"), () => "first"));
            Assert.Equal("first", cache.GetOrAdd(new Key("42"), () => "second"));
            // Same name but a different instance, so the entry added to cache is not seen here.
            Assert.Null(other.GetOrDefault(new Key("42")));

            cache.Remove(new Key("42"));
            Assert.False(cache.Contains(new Key("42")));
        }

        [Fact]
        public void ABlankNameIsRejected()
        {
            // A whitespace-only name counts as blank.
            Assert.Throws<ArgumentNullOrWhitespaceException>(() => new MemoryCache<Key, string>(" "));
        }
    }
}
