/*
 * Each aggregate folds elements one at a time: it gets the running value, which is null (or false
 * for Exists) before the first element, and the current value. A null current value leaves the
 * running value as it was, and Sum and Mul also skip values that do not parse as numbers.
 */
using System.Collections.Generic;
using Kontur.Forms.Interoperability;

namespace Kontur.Forms.PropertiesCollector.Common.Interoperability
{
    /// <summary>
    /// Built-in aggregates: each takes the value gathered so far and the current element's value
    /// and returns the new gathered value. Missing or unparsable values are left out.
    /// </summary>
    public static class AggrFunctions
    {
        public static decimal? Sum<T>(decimal? accumulated, T current)
        {
            var value = ToDecimal(current);
            if (value == null)
                return accumulated;
            // The running value stays null until the first numeric value. Sum(null, "1,5") gives
            // 1.5, and then Sum(1.5, "x") keeps 1.5, so a sum over no numbers is null rather than
            // 0.
            return (accumulated ?? 0) + value;
        }

        public static decimal? Mul<T>(decimal? accumulated, T current)
        {
            var value = ToDecimal(current);
            if (value == null)
                return accumulated;
            // Starting from 1 makes the first numeric value the product itself.
            return (accumulated ?? 1) * value;
        }

        public static decimal? Count<T>(decimal? accumulated, T current)
        {
            // Counts every non-null value, numeric or not.
            if (current == null)
                return accumulated;
            return (accumulated ?? 0) + 1;
        }

        public static bool Exists<T>(bool accumulated, T current)
        {
            return accumulated || current != null;
        }

        public static List<T> List<T>(List<T> accumulated, T current)
        {
            // The collection is created as soon as the running value is null, even if the current
            // value is null, so the result is an empty collection rather than null.
            accumulated = accumulated ?? new List<T>();
            if (current != null)
                accumulated.Add(current);
            return accumulated;
        }

        public static HashSet<T> HashSet<T>(HashSet<T> accumulated, T current)
        {
            accumulated = accumulated ?? new HashSet<T>();
            if (current != null)
                accumulated.Add(current);
            return accumulated;
        }

        private static decimal? ToDecimal<T>(T value)
        {
            switch (value)
            {
                case null:
                    return null;
                case decimal number:
                    return number;
                case string text:
                    return DecimalParser.TryParseDecimal(text, out var parsed) ? parsed : (decimal?)null;
                default:
                    // Other types go through ToString in the current culture; a double written
                    // "1,5" still parses, because ',' becomes '.'.
                    return DecimalParser.TryParseDecimal(value.ToString(), out var other) ? other : (decimal?)null;
            }
        }
    }
}
