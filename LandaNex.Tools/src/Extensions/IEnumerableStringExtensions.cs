/*
 * Joins strings with a separator by appending the separator after every item and then cutting off
 * the last one.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class IEnumerableStringExtensions
    {
        public static string JoinStrings([NotNull] this IEnumerable<string> enumerable, [NotNull] string separator)
        {
            if(enumerable == null)
                throw new ArgumentNullException("enumerable");
            if(separator == null)
                throw new ArgumentNullException("separator");
            StringBuilder result = new StringBuilder();
            foreach(string s in enumerable)
                result.Append(s + separator);
            // Example: {"a","b"} with ", " builds "a, b, " and returns "a, b". An empty sequence
            // returns "", and a null item contributes only the separator.
            return result.Length <= 0 ? String.Empty : result.ToString(0, result.Length - separator.Length);
        }
    }
}
