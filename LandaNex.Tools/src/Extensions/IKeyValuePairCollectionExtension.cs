/*
 * Reverse lookup that returns the key of the first pair whose value equals the given one. It
 * compares with Object.Equals, so a null value matches null.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class IKeyValuePairCollectionExtension
    {
        public static TKey FindFirstKey<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> dictionary, TValue value)
        {
            var keyValuePair = dictionary.FirstOrDefault(pairCur => Equals(pairCur.Value, value));
            // When nothing matches, FirstOrDefault returns the default pair, whose key is
            // default(TKey). A matching default pair leads to the same result.
            return keyValuePair.Equals(default(KeyValuePair<TKey, TValue>))
                       ? default(TKey)
                       : keyValuePair.Key;
        }
    }
}
