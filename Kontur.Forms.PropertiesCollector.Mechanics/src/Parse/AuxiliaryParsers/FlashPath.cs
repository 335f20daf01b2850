/*
 * Joins a match and an optional select with one slash. For example, "a/b/" and "/c" give "a/b/c",
 * and "/" with "x" gives "/x".
 */
using System;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal class FlashPath
    {
        public static string Combine(string match, string select)
        {
            match = match.TrimEnd('/');
            select = select?.TrimStart('/');
            return match + (string.IsNullOrEmpty(select) ? string.Empty : "/" + select);
        }
    }
}
