/*
 * Returns the text after the first occurrence of a marker, using invariant-culture comparison. It
 * returns an empty string when the marker is absent or ends the value; for example, "key=val" with
 * "=" gives "val".
 */
using System;

namespace Kontur.FormsClassification.Tools
{
    public static class StringExtensions
    {
        public static string SubstringAfterFirstIndex(this string value, string a)
        {
            var posA = value.IndexOf(a, StringComparison.InvariantCulture);
            if (posA == -1)
                return "";

            var adjustedPosA = posA + a.Length;
            return adjustedPosA >= value.Length ? "" : value.Substring(adjustedPosA);
        }
    }
}
