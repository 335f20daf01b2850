/*
 * Converts a sequence of key/value properties into a NameValueCollection, or finds the value of
 * the first property with a given key.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Common;

namespace Kontur.Forms.PropertiesCollector.BL.Trash
{
    internal static class EnumerableOfPropertiesExtensions
    {
        public static NameValueCollection ToNameValueCollection(this IEnumerable<IProperty> listOfProperties)
        {
            var nameValueCollection = new NameValueCollection();

            // The indexer overwrites earlier entries, so with duplicate keys the last property's
            // value wins.
            foreach (var property in listOfProperties)
                nameValueCollection[property.Key] = property.Value;

            return nameValueCollection;
        }

        public static string FindValue(this IEnumerable<IProperty> properties, string name)
        {
            // Returns null when no key matches, and also when the matching property holds a null
            // value.
            return properties.FirstOrDefault(prop => prop.Key == name)?.Value;
        }
    }
}
