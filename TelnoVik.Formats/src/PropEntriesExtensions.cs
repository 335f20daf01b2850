/*
 * Converts property entries into a NameValueCollection, flattening each value onto a single line.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace TelnoVik.Formats
{
    public static class PropEntriesExtensions
    {
        public static NameValueCollection ToNameValueCollection(this IEnumerable<PropEntry> source)
        {
            var nameValueCollection = new NameValueCollection();
            foreach (var prop in source)
                nameValueCollection.Add(prop.Key, prop.Value.Replace("\n\r", " ").Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " "));
            return nameValueCollection;
        }
    }
}
