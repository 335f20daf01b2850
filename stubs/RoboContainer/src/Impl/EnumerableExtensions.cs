// Part of the RoboContainer stand-in: the string-joining helper its callers use from RoboContainer.Impl.
using System.Collections.Generic;

namespace RoboContainer.Impl
{
    public static class EnumerableExtensions
    {
        public static string Join(this IEnumerable<string> items, string separator)
        {
            return string.Join(separator, items);
        }
    }
}
