/*
 * String helpers grouped by how they handle null. The Safely methods, ToStringSafely,
 * ToUIFriendly, ContainsIgnoreCase, AddFinalSuffix and Nl2br accept null and substitute an empty
 * or null result. The IgnoreCase, Split and ToFormattedFilename helpers call instance methods on
 * the string and throw for null. The hex, Base64 and encoding conversions go through
 * BinaryDataConversion and BinaryData and return the raw byte arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    // ReSharper disable NotResolvedInText
    public static class StringExtensions
    {
        [CanBeNull]
        public static string ToStringSafely([CanBeNull] this object obj)
        {
            return obj == null ? null : obj.ToString();
        }

        public static bool EqualsOneOf(this string str, IEnumerable<string> strings, StringComparison stringComparison)
        {
            // A null list gives false. string.Equals treats two nulls as equal, so a null str
            // matches a null entry.
            return strings != null && strings.Any(s => string.Equals(s, str, stringComparison));
        }

        [CanBeNull]
        public static string ToUIFriendly([CanBeNull] this string inputString)
        {
            // Null and empty input both become the same fixed placeholder text.
            return string.IsNullOrEmpty(inputString) ? "<пусто>" : inputString;
        }

        [CanBeNull]
        public static Guid? ToNullableGuid([CanBeNull] this string guidString)
        {
            // Null or empty input gives null. Any other text must be a valid Guid, or the
            // constructor throws FormatException.
            return string.IsNullOrEmpty(guidString) ? (Guid?)null : new Guid(guidString);
        }

        public static Guid ToGuid([NotNull] this string guidString)
        {
            return new Guid(guidString);
        }

        public static Guid TryConvertToGuid([CanBeNull] this string str)
        {
            // Null, empty and malformed input all return Guid.Empty instead of throwing.
            if(string.IsNullOrEmpty(str))
                return Guid.Empty;
            try
            {
                return new Guid(str);
            }
            catch(FormatException)
            {
                return Guid.Empty;
            }
        }

        [NotNull]
        public static byte[] HexToArray([NotNull] this string str)
        {
            if(str == null)
                throw new ArgumentNullException("str");
            return BinaryDataConversion.FromHex(str).Data;
        }

        [NotNull]
        public static byte[] Base64ToArray([NotNull] this string str)
        {
            if(str == null)
                throw new ArgumentNullException("str");
            return BinaryDataConversion.FromBase64(str).Data;
        }

        [NotNull]
        public static byte[] Encode([NotNull] this string str, [NotNull] System.Text.Encoding encoding)
        {
            // Line endings are normalized by default, the same default the byte-array and stream
            // DecodeString methods use.
            return str.Encode(encoding, true);
        }

        [NotNull]
        public static byte[] Encode([NotNull] this string str, [NotNull] System.Text.Encoding encoding, bool normalizeLineEndings)
        {
            if(str == null)
                throw new ArgumentNullException("str");
            if(encoding == null)
                throw new ArgumentNullException("encoding");
            // Only the encoding's CodePage number is passed on.
            return BinaryData.EncodeString(str, encoding.CodePage, normalizeLineEndings).Data;
        }

        public static bool ContainsIgnoreCase([CanBeNull] this string str, [CanBeNull] string subString)
        {
            // Null on either side counts as empty, and IndexOf with an empty string returns 0. So
            // a null or empty subString always gives true: "abc".ContainsIgnoreCase(null) is true.
            return str.GetStringSafely().IndexOf(subString.GetStringSafely(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        [NotNull]
        public static string GetStringSafely([CanBeNull] this string str)
        {
            return str ?? string.Empty;
        }

        public static bool StartsWithSafely([CanBeNull] this string str, string value)
        {
            // StartsWith(string) without a comparison argument compares using the current culture.
            return str != null && str.StartsWith(value);
        }

        public static string AddFinalSuffix([CanBeNull] this string str, string suffix)
        {
            if(string.IsNullOrEmpty(str))
                return string.Empty;
            // TrimEnd(null) strips trailing whitespace before the check. "Done  " with "." gives
            // "Done.", and "Done." stays as it is. Null or empty input returns "" with no suffix.
            var result = str.TrimEnd(null);
            return result.EndsWith(suffix) ? result : result + suffix;
        }

        public static string AddFinalDot([CanBeNull] this string str)
        {
            return AddFinalSuffix(str, ".");
        }

        public static string Nl2br([CanBeNull] this string str)
        {
            // Only the exact Environment.NewLine sequence is replaced, and the newline is kept
            // after each tag. A lone "\n" on Windows is left alone.
            return str.GetStringSafely().Replace(Environment.NewLine, "<br />" + Environment.NewLine);
        }

        public static IList<int> AllIndexOf(this string text, string str, StringComparison comparisonType)
        {
            IList<int> indeces = new List<int>();
            // Searching for an empty pattern would find a match at the same index forever, hence
            // the early empty result.
            if(str == string.Empty)
                return indeces;
            // Each search resumes after the previous match, so matches never overlap: "aaaa" with
            // "aa" gives 0 and 2.
            for(int index = text.IndexOf(str, comparisonType);
                index != -1;
                index = text.IndexOf(str, index + str.Length, comparisonType))
                indeces.Add(index);
            return indeces;
        }

        public static string StripHtml(this string text)
        {
            // The first two alternatives remove whole style and script blocks, content included.
            // The third removes any other tag or <!...> construct up to the nearest '>'. Text
            // between tags and entities are left as they are.
            return Regex.Replace(
                text,
                "(?:<style[^>]*>[\\s\\S]*?</style>|<script[^>]*>[\\s\\S]*?</script>|<(?:!|/?[a-zA-Z]+).*?/?>)", string.Empty);
        }

        public static string ToFormattedFilename(this string text)
        {
            // Trims and upper-cases with invariant casing, so the result does not depend on the
            // current culture.
            return text.Trim().ToUpperInvariant();
        }

        public static string HtmlDecode(this string text)
        {
            return HttpUtility.HtmlDecode(text);
        }

        public static bool EqualsIgnoreCase(this string str, string value)
        {
            // The comparison is invariant-culture, not ordinal. A null str throws
            // NullReferenceException, while a null value simply gives false.
            return str.Equals(value, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool StartsWithIgnoreCase(this string str, string value)
        {
            return str.StartsWith(value, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool EndsWithIgnoreCase(this string str, string value)
        {
            return str.EndsWith(value, StringComparison.InvariantCultureIgnoreCase);
        }

        public static string[] SplitRemoveEmptyEntries(this string str, params char[] separators)
        {
            // Empty pieces from adjacent, leading or trailing separators are dropped: "a,,b,"
            // split on ',' gives {"a","b"}.
            return str.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string[] SplitRemoveEmptyEntries(this string str, params string[] separators)
        {
            return str.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        }
    }

    // ReSharper restore NotResolvedInText
}
