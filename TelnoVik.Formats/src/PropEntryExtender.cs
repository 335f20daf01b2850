/*
 * Lookup helpers over a PropEntry sequence that match keys case-sensitively with ==, unlike
 * PropEntry.Equals, and always use the first matching entry.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.Formats
{
    public static class PropEntryExtender
    {
        public static string GetValueOrDefault(this IEnumerable<PropEntry> hashSet, string key)
        {
            // When no key matches, FirstOrDefault yields null, and that null is what Return
            // receives.
            return (hashSet.FirstOrDefault(i => i.Key == key)).Return(i => i.Value);
        }

        public static string GetValue(this IEnumerable<PropEntry> hashSet, string key)
        {
            // Throws InvalidOperationException when no entry has the key.
            return hashSet.First(i => i.Key == key).Value;
        }

        /// <summary>
        /// Returns false with a null value when the key is absent. A present entry whose value is
        /// null also yields null, but returns true.
        /// </summary>
        public static bool TryGetValue(this IEnumerable<PropEntry> hashSet, string key, out string value)
        {
            var entry = hashSet.FirstOrDefault(i => i.Key == key);
            if (null == entry)
            {
                value = null;
                return false;
            }
            value = entry.Value;
            return true;
        }

        public static bool Contains(this IEnumerable<PropEntry> hashSet, string key)
        {
            return hashSet.Any(i => i.Key == key);
        }
    }
}
