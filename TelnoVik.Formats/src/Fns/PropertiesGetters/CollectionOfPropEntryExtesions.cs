/*
 * Helpers that add name/value entries to a PropEntry list, used by the property getters to build
 * their extra properties. Add keeps the first entry for each key and only fills its value later if
 * that value is null or empty. The two conditional variants skip null (or also empty) values and
 * return whether they called Add.
 */
namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    using System.Collections.Generic;
    using System.Linq;

    public static class CollectionOfPropEntryExtesions
    {
        public static bool AddIfNotNull(this ICollection<PropEntry> source, string name, string value)
        {
            if (value != null)
            {
                source.Add(name, value);
                return true;
            }
            return false;
        }

        public static bool AddIfNotNullOrEmpty(this ICollection<PropEntry> source, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                source.Add(name, value);
                return true;
            }
            return false;
        }

        public static void Add(this ICollection<PropEntry> source, string name, string value)
        {
            // Linear scan on each call, comparing keys with string ==, which is case-sensitive.
            var found = source.FirstOrDefault(s => s.Key == name);
            if (found == null)
            {
                source.Add(new PropEntry(name, value));
                return;
            }
            // For example, an existing ("Gfv", "") becomes ("Gfv", "5") after Add("Gfv", "5"), but
            // an existing "3" is kept.
            if (string.IsNullOrEmpty(found.Value))
                found.Value = value;
        }
    }
}
